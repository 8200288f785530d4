/*
 * Handles the game's ads across two ad networks. It fills in the IAdManager overrides by passing
 * loads and shows to a GoogleAdScript and a FaceBookAdScript, and those scripts send results back
 * through the public *CallBack methods. The scripts reach this class through the static instance,
 * so InitAd must run before any load. Results arrive as codes: 0 loaded, 1 failed, 2 video
 * completed and 3 closed. Each code goes to the matching base-class method, and some codes also go
 * to the one callback of each kind that the game registers.
 */
using HulaDll;
using UnityEngine;

public class AdManager : IAdManager
{
	public static AdManager instance;

	public delegate void BannerAdsCallBack(int code, string mgs);

	public delegate void InterstitialAdsCallBack(int code, string mgs);

	public delegate void VideoAdsCallBack(int code, string mgs);

	private GoogleAdScript googleAd;
	private FaceBookAdScript facebookAd;
	private BannerAdsCallBack bannerAdsCallBack = null;
	private VideoAdsCallBack videoAdsCallBack = null;
	private InterstitialAdsCallBack interstitialAdsCallBack = null;

	public override void InitAd()
	{
		instance = this;
		facebookAd = new FaceBookAdScript();
		this.TimeOut = 30;

		// Creating GoogleAdScript initializes the Mobile Ads SDK and hooks the shared
		// rewarded-video events, so it happens once here; the following lines copy the Android
		// ad-unit settings into the active fields.
		googleAd = new GoogleAdScript(googleAppId_Android);
		fbInterstitials = fbInterstitials_Android;
		mobInterstitials = mobInterstitials_Android;
		fbVideos = fbVideos_Android;
		mobVideos = mobVideos_Android;
		mobBanners = mobBanner_Android;
		fbBanners = fbBanner_Android;
	}

	protected override bool IsShowInterstitial()
	{
		// Google is tried first; if it has nothing loaded it reports code 1 "not yet" through
		// MobCallBack before Audience Network is tried.
		return googleAd.ShowInterstitial() || facebookAd.ShowInterstitial();
	}

	protected override bool IsShowVideo()
	{
		// The order is reversed from interstitials: Audience Network first, then Google, and each
		// miss reports code 1 to its own video callback.
		return facebookAd.ShowRewardedVideo() || googleAd.ShowRewardBasedVideo();
	}

	protected override void LoadFBInterstitia(string id)
	{
		facebookAd.InterstitialId = id;
		facebookAd.LoadInterstitial();
		Debug.Log("load--" + id);
	}

	protected override void LoadFBVideo(string id)
	{
		facebookAd.VideoId = id;
		facebookAd.LoadRewardedVideo();
	}

	public void FBannerCallBack(int code, string mgs)
	{
		FBBannerCall(code, mgs);
		if (code == 0)
		{
			Debug.Log("FBBanneLoad");
			if (bannerAdsCallBack != null)
			{
				bannerAdsCallBack(code, mgs);
			}
		}
	}

	protected override void LoadMobInterstitia(string id)
	{
		googleAd.InterstitialId = id;
		googleAd.RequestInterstitial();
	}

	protected override void LoadMobVideo(string id)
	{
		googleAd.VideoId = id;
		googleAd.RequesVideo();
	}

	public void FCallBack(int code, string mgs)
	{
		FInterstitiaCall(code, mgs);
		if (code == 0)
		{
			if (interstitialAdsCallBack != null)
			{
				interstitialAdsCallBack(0, mgs);
			}
		}
	}

	public void FVideoCallBack(int code, string mgs)
	{
		// Code 2 reaches the game before FVideoCall, and codes 0 and 3 after it; code 1 goes only
		// to FVideoCall, so a failed load is not reported to the game here. Example: a finished
		// video that the user then closes gives the game 2, then 3.
		if (code == 2)
		{
			if (videoAdsCallBack != null)
			{
				videoAdsCallBack(2, mgs);
			}
		}
		FVideoCall(code, mgs);
		if (code == 0)
		{
			if (videoAdsCallBack != null)
			{
				videoAdsCallBack(0, mgs);
			}
		}
		if (code == 3)
		{
			if (videoAdsCallBack != null)
			{
				videoAdsCallBack(3, mgs);
			}
		}
	}

	public void MobCallBack(int code, string mgs)
	{
		// Google interstitial results go only to the base class; unlike FCallBack, a Google load
		// success does not reach interstitialAdsCallBack.
		MobInterstitiaCall(code, mgs);
	}

	public void MobVideoCallBack(int code, string mgs)
	{
		if (code == 2)
		{
			if (videoAdsCallBack != null)
			{
				videoAdsCallBack(2, mgs);
			}
		}
		MobVideoCall(code, mgs);
		if (code == 0)
		{
			if (videoAdsCallBack != null)
			{
				videoAdsCallBack(0, mgs);
			}
		}
		if (code == 3)
		{
			if (videoAdsCallBack != null)
			{
				videoAdsCallBack(3, mgs);
			}
		}
	}

	protected override void LoadInterstitialFailed(int code, string mgs)
	{
		if (interstitialAdsCallBack != null)
		{
			interstitialAdsCallBack(1, mgs);
		}
	}

	public bool ShowInterstitialIsLoad()
	{
		interstitialsLoad = false;
		bool ret = googleAd.ShowInterstitial() || facebookAd.ShowInterstitial();
		Debug.Log("ShowInterstitialIsLoad--" + ret);
		return ret;
	}

	public void ShowBannerIsLoad()
	{
		// Google goes first and shows only after its banner has loaded; otherwise the Audience
		// Network banner is tried at the bottom.
		bool ret = googleAd.ShowBanner() || facebookAd.ShowBanner(FaceBookBannerPosition());
		bannerLoad = false;
		Debug.Log("banner is show:" + ret);
	}

	/// <summary>
	/// Hides the banner.
	/// </summary>
	public void HideBanner()
	{
		// Both networks are asked, so whichever banner is on screen goes: the Audience Network
		// banner object is disposed and the Google banner hidden.
		bool ret = facebookAd.HideBanner() | googleAd.HideBanner();
		Debug.Log("banner is hide:" + ret);
	}

	protected override void ShowInterstitial(int type, string mgs)
	{
		// 1 selects Audience Network and 2 selects Google; any other type does nothing, and the
		// result of the show is discarded.
		switch (type)
		{
			case 1:
				facebookAd.ShowInterstitial();
				break;
			case 2:
				googleAd.ShowInterstitial();
				break;
		}
	}

	protected override void ShowVideo(int type, string mgs)
	{
		switch (type)
		{
			case 1:
				facebookAd.ShowRewardedVideo();
				break;
			case 2:
				googleAd.ShowRewardBasedVideo();
				break;
		}
	}

	protected override void LoadVideoFaied(int code, string mgs)
	{
		if (videoAdsCallBack != null)
		{
			videoAdsCallBack(1, mgs);
		}
	}

	public GoogleMobileAds.Api.AdPosition AdMobBannerPosition()
	{
		return GoogleMobileAds.Api.AdPosition.Bottom;
	}

	public AudienceNetwork.AdPosition FaceBookBannerPosition()
	{
		return AudienceNetwork.AdPosition.BOTTOM;
	}

	public void ClickBannerAds(BannerAdsCallBack callback)
	{
		bannerAdsCallBack = callback;
	}

	public void ClickVideoAds(VideoAdsCallBack incallback)
	{
		videoAdsCallBack = incallback;
	}

	public void ClickInterstitialAds(InterstitialAdsCallBack callback)
	{
		interstitialAdsCallBack = callback;
	}

	public void MobBannerCallBack(int code, string mgs)
	{
		MobBannerCall(code, mgs);
		if (code == 0)
		{
			Debug.Log("MobBanneLoad");
			if (bannerAdsCallBack != null)
			{
				bannerAdsCallBack(code, mgs);
			}
		}
	}

	protected override void LoadBannerFailed(int code, string mgs)
	{
		Debug.Log("MobBanne load failed");
		if (bannerAdsCallBack != null)
		{
			// Unlike the interstitial and video failure paths, the incoming code is forwarded
			// unchanged.
			bannerAdsCallBack(code, mgs);
		}
	}

	protected override void LoadFBBanner(string id)
	{
		facebookAd.BannerId = id;
		facebookAd.LoadBanner(FaceBookBannerPosition());
	}

	protected override void LoadMobBanner(string id)
	{
		googleAd.BannerId = id;
		googleAd.RequestBanner(AdMobBannerPosition());
	}

	protected override void LoadTimeOut()
	{
		// A time-out is reported to the game as an ordinary video failure, code 1, with the
		// message "Time out".
		if (videoAdsCallBack != null)
		{
			videoAdsCallBack(1, "Time out");
			Debug.Log("videoAdsCallBack--Time out");
		}
	}
}
