/*
 * Wraps Google Mobile Ads banner, interstitial and rewarded video ads and reports their events to
 * AdManager. It uses MobBannerCallBack, MobCallBack and MobVideoCallBack with codes 0 loaded, 1
 * failed, 2 rewarded and 3 closed. The constructor initializes the SDK and hooks the events of the
 * single RewardBasedVideoAd.Instance once. Each banner or interstitial request destroys the
 * previous object and builds a new one with its own handlers. Every request is built by
 * CreateAdRequest, and a loaded banner is hidden at once until ShowBanner is called.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdScript
{

	public delegate void ICallBack(int code, string mgs);
	public delegate void VCallBack(int code, string mg, double count);
	public delegate void IOnAdLoaded(object sender, EventArgs args);
	public delegate void IOnAdFailedToLoad(object sender, EventArgs args);
	public delegate void IOnAdOpening(object sender, EventArgs args);
	public delegate void IOnAdClosed(object sender, EventArgs args);
	public delegate void IOnAdLeavingApplication(object sender, EventArgs args);

	BannerView bannerView;

	InterstitialAd interstitial;
	/// <summary>
	/// Assigned once in the constructor; every video load reuses this object instead of creating a
	/// new one.
	/// </summary>
	RewardBasedVideoAd rewardBasedVideo;

	public string InterstitialId;
	public string VideoId;
	public string BannerId;

	static string outputMessage = string.Empty;

	/// <summary>
	/// True only between a banner's load event and the next RequestBanner or DestroyBanner;
	/// ShowBanner and HideBanner do nothing while it is false.
	/// </summary>
	bool IsBannerLoad = false;

	IOnAdLoaded iAdLoaded;
	IOnAdFailedToLoad iAdFailedToLoad;
	IOnAdOpening iAdOpening;
	IOnAdClosed iAdClosed;
	IOnAdLeavingApplication iAdLeavingApplication;

	public GoogleAdScript(string appId)
	{
		MobileAds.SetiOSAppPauseOnBackground(true);
		MobileAds.Initialize(appId);
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		// 为广告事件添加回调
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		// These handlers are added to the shared instance once per GoogleAdScript, so constructing
		// a second script would add another set and report each video event twice.
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
	}

	public void destroyInterstitial()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
	}

	public void RequesVideo()
	{
		// VideoId must be set before this call, as LoadMobVideo does, because the load reads it.
		RequestRewardBasedVideo();
	}

	private void HandleVCallBack(int code, string mg, double count)
	{

	}

	private AdRequest CreateAdRequest()
	{
		// Every interstitial, video and banner request is built here, so all of them carry the
		// same test-device entries and extra.
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	public void RequestInterstitial()
	{
		string adUnitId = InterstitialId;

		// The earlier interstitial is destroyed before the field is replaced, and the handlers are
		// attached to each new object.
		if (interstitial != null)
		{
			interstitial.Destroy();
		}

		interstitial = new InterstitialAd(adUnitId);

		// AdMob Interstitial
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += HandleInterstitialOpened;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		//Admob request
		interstitial.LoadAd(CreateAdRequest());
	}

	private void RequestRewardBasedVideo()
	{
		rewardBasedVideo.LoadAd(CreateAdRequest(), VideoId);
	}

	public bool ShowInterstitial()
	{
		//Admob Show Interstitial
		if (interstitial == null)
		{
			return false;
		}
		else
		{
			// When nothing is loaded, code 1 "not yet" is reported before returning false, and
			// AdManager.IsShowInterstitial then goes on to Audience Network.
			if (interstitial.IsLoaded())
			{
				interstitial.Show();
				return true;
			}
			else
			{
				MonoBehaviour.print("Interstitial is not ready yet");
				AdManager.instance.MobCallBack(1, "not yet -- channel:google");
				return false;
			}
		}
	}

	public bool ShowRewardBasedVideo()
	{
		if (rewardBasedVideo == null)
		{
			return false;
		}
		else
		{
			// As with interstitials, a miss reports code 1 to MobVideoCallBack before returning
			// false.
			if (rewardBasedVideo.IsLoaded())
			{
				rewardBasedVideo.Show();
				return true;
			}
			else
			{
				AdManager.instance.MobVideoCallBack(1, "not yet -- channel:google");
				MonoBehaviour.print("Reward based video ad is not ready yet");
				return false;
			}
		}
	}

	//banner
	public void DestroyBanner()
	{
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		IsBannerLoad = false;
	}

	public void RequestBanner(AdPosition adPosition)
	{
		IsBannerLoad = false;
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		bannerView = new BannerView(BannerId, AdSize.SmartBanner, adPosition);

		// AdMob
		bannerView.OnAdLoaded += this.HandleAdLoaded;
		bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		bannerView.OnAdOpening += this.HandleAdOpened;
		bannerView.OnAdClosed += this.HandleAdClosed;
		bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

		//Admob
		bannerView.LoadAd(CreateAdRequest());
	}

	public bool ShowBanner()
	{
		if (IsBannerLoad && bannerView != null)
		{
			bannerView.Show();
			return true;
		}
		return false;
	}

	public bool HideBanner()
	{
		if (IsBannerLoad && bannerView != null)
		{
			bannerView.Hide();
			return true;
		}
		return false;
	}

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		// Hidden on load, so the banner stays off screen until ShowBanner; the flag is set before
		// AdManager is told.
		bannerView.Hide();
		MonoBehaviour.print("HandleAdLoaded event received");
		IsBannerLoad = true;
		AdManager.instance.MobBannerCallBack(0, "banner loaded -- channel:google");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
		// AdManager's banner game callback fires only for code 0, so this failure reaches only its
		// base class.
		AdManager.instance.MobBannerCallBack(1, "load failed:" + args.Message + " -- channel:google");
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdOpened event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLeftApplication event received");
	}

	//-----------------------------------------Admob interstitial------------------------
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLoaded event received");
		AdManager.instance.MobCallBack(0, "page loaded -- channel:google");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
		AdManager.instance.MobCallBack(1, "load failed:" + args.Message + " -- channel:google");
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosed event received");
		// Close code 3 goes to MobCallBack, which forwards it only to the base class.
		AdManager.instance.MobCallBack(3, "closed page ad -- channel:google");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		AdManager.instance.MobVideoCallBack(0, "video loaded -- channel:google");
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		AdManager.instance.MobVideoCallBack(1, "loaded failed:" + args.Message + " -- channel:google");
		MonoBehaviour.print(
			"HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
		// AdManager forwards close code 3 to the game's video callback after MobVideoCall.
		AdManager.instance.MobVideoCallBack(3, "video close -- channel:google");
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// Type and amount are only logged; the game receives code 2 without the reward amount.
		string type = args.Type;
		double amount = args.Amount;
		AdManager.instance.MobVideoCallBack(2, "video complete -- channel:google");
		MonoBehaviour.print(
			"HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}
}
