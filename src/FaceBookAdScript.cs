/*
 * Wraps the Audience Network banner, interstitial and rewarded video ads. Each Load method builds
 * a fresh ad object from the matching id field and registers it on AdManager.instance.gameObject.
 * It also sets delegates that report to AdManager as codes 0 loaded, 1 failed, 2 video completed
 * and 3 closed. The Show methods play an ad only if its load was recorded, each in its own flag
 * (isLoaded for the interstitial, isVideoLoaded for the video); the two share only didClose.
 */
using AudienceNetwork;
using UnityEngine;

public class FaceBookAdScript
{
	private InterstitialAd interstitialAd;
	private AudienceNetwork.RewardedVideoAd rewardedVideoAd;
	private AudienceNetwork.AdView adView;
	private AudienceNetwork.AdPosition currentAdViewPosition =
		AudienceNetwork.AdPosition.BOTTOM;
	private ScreenOrientation currentScreenOrientation = ScreenOrientation.Portrait;
	/// <summary>
	/// Set true by a successful interstitial load and cleared by its successful show.
	/// </summary>
	bool isLoaded;
	bool isVideoLoaded;
	bool didClose;

	public string InterstitialId;
	public string VideoId;
	public string BannerId;

	//Banner
	public void LoadBanner(AudienceNetwork.AdPosition adPosition)
	{
		// A previous banner is disposed before a new one replaces it.
		if (adView)
		{
			adView.Dispose();
		}

		adView = new AudienceNetwork.AdView(BannerId, AudienceNetwork.AdSize.BANNER_HEIGHT_50);
		adView.Register(AdManager.instance.gameObject);
		currentAdViewPosition = adPosition;

		// Set delegates to get notified on changes or when the user interacts with the ad.
		adView.AdViewDidLoad = (delegate ()
		{
			currentScreenOrientation = Screen.orientation;
			Debug.Log("Banner loaded.");
			AdManager.instance.FBannerCallBack(0, "banner loaded -- channel:facebook");
		});
		adView.AdViewDidFailWithError = (delegate (string error)
		{
			Debug.Log("Banner failed to load with error: " + error);
			AdManager.instance.FBannerCallBack(1, "load failed:" + error + " -- channel:facebook");
		});
		adView.AdViewWillLogImpression = (delegate ()
		{
			Debug.Log("Banner logged impression.");
			// Uses the position passed to this load, so the banner is placed where it was
			// requested once an impression is logged.
			setAdViewPosition(adPosition);
		});
		adView.AdViewDidClick = (delegate ()
		{
			Debug.Log("Banner clicked.");
		});
		adView.LoadAd();
	}

	public bool ShowBanner(AudienceNetwork.AdPosition adPosition)
	{
		// Shows only when a banner object exists and reports valid; false tells AdManager that
		// nothing was shown.
		if (adView != null && adView.IsValid())
		{
			Debug.Log("---------->facebook" + adPosition.ToString());
			adView.Show(adPosition);
			return true;
		}

		return false;
	}

	public bool HideBanner()
	{
		// Disposes the banner object rather than hiding it; the adView reference itself is kept.
		if (adView != null)
		{
			Debug.Log("----------------->Hide Google Banner<-----------------");
			adView.Dispose();
			return true;
		}

		return false;
	}

	public void setAdViewPosition(AudienceNetwork.AdPosition adPosition)
	{
		// TOP and BOTTOM show the banner at that edge; a position outside the three cases leaves
		// both the banner and currentAdViewPosition untouched.
		switch (adPosition)
		{
			case AudienceNetwork.AdPosition.TOP:
				adView.Show(AudienceNetwork.AdPosition.TOP);
				currentAdViewPosition = AudienceNetwork.AdPosition.TOP;
				break;
			case AudienceNetwork.AdPosition.BOTTOM:
				adView.Show(AudienceNetwork.AdPosition.BOTTOM);
				currentAdViewPosition = AudienceNetwork.AdPosition.BOTTOM;
				break;
			case AudienceNetwork.AdPosition.CUSTOM:
				adView.Show(100);
				currentAdViewPosition = AudienceNetwork.AdPosition.CUSTOM;
				break;
		}
	}

	public void OnDestroyBanner()
	{
		if (adView) adView.Dispose();
		Debug.Log("AdViewTest was destroyed!");
	}

	// Interstitial
	public void LoadInterstitial()
	{
		// A previous interstitial that is not yet disposed is disposed before a new one replaces it.
		if (interstitialAd) interstitialAd.Dispose();
		interstitialAd = new InterstitialAd(InterstitialId);
		// The close delegate disposes this ad after it has been shown and closed.
		interstitialAd.Register(AdManager.instance.gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		interstitialAd.InterstitialAdDidLoad = (delegate ()
		{
			Debug.Log("Interstitial ad loaded.");
			isLoaded = true;
			didClose = false;
			AdManager.instance.FCallBack(0, "page loaded -- channel:facebook");
		});
		interstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
		{
			Debug.Log("Interstitial ad failed to load with error: " + error);
			AdManager.instance.FCallBack(1, "load failed:" + error + " -- channel:facebook");
		});
		interstitialAd.InterstitialAdWillLogImpression = (delegate ()
		{
			Debug.Log("Interstitial ad logged impression.");
		});
		interstitialAd.InterstitialAdDidClick = (delegate ()
		{
			Debug.Log("Interstitial ad clicked.");
		});
		interstitialAd.interstitialAdDidClose = (delegate ()
		{
			Debug.Log("Interstitial ad did close.");
			// didClose lets the activity-destroyed delegate tell a normal close from the activity
			// ending without one; that second case is only logged. The closed ad is disposed before
			// the close is reported, because that report loads the next one into interstitialAd.
			didClose = true;
			if (interstitialAd != null) interstitialAd.Dispose();
			AdManager.instance.FCallBack(3, "closed page ad -- channel:facebook");
		});
		interstitialAd.interstitialAdActivityDestroyed = (delegate ()
		{
			if (!didClose)
			{
				Debug.Log("Interstitial activity destroyed without being closed first.");
				Debug.Log("Game should resume.");
			}
		});
		interstitialAd.LoadAd();
	}

	public bool ShowInterstitial()
	{
		if (interstitialAd == null)
		{
			return false;
		}
		else
		{
			// A successful show clears isLoaded so the same load is not used twice; without a load
			// it reports code 1 through FCallBack, which AdManager passes only to its base class.
			if (isLoaded)
			{
				interstitialAd.Show();
				isLoaded = false;
				return true;
			}
			else
			{
				AdManager.instance.FCallBack(1, "not yet -- channel:facebook");
				return false;
			}
		}
	}

	private void OnDestroy()
	{
		if (interstitialAd != null)
		{
			// Disposes whichever of the two full-screen ads has been created.
			interstitialAd.Dispose();
		}
		Debug.Log("InterstitialAdTest was destroyed!");
		if (rewardedVideoAd != null)
		{
			rewardedVideoAd.Dispose();
		}
		Debug.Log("RewardedVideoAdTest was destroyed!");
	}

	// Video
	public void LoadRewardedVideo()
	{
		if (rewardedVideoAd) rewardedVideoAd.Dispose();
		rewardedVideoAd = new AudienceNetwork.RewardedVideoAd(VideoId);
		rewardedVideoAd.Register(AdManager.instance.gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		rewardedVideoAd.RewardedVideoAdDidLoad = (delegate ()
		{
			Debug.Log("RewardedVideo ad loaded.");
			// A load that reports invalid becomes code 1, and isVideoLoaded keeps its previous value.
			if (rewardedVideoAd.IsValid())
			{
				isVideoLoaded = true;
				didClose = false;
				Debug.Log("RewardedVideo ad IsValid.");
				AdManager.instance.FVideoCallBack(0, "video loaded -- channel:facebook");
			}
			else
			{
				AdManager.instance.FVideoCallBack(1, "error: not Valid -- channel:facebook");
			}
		});
		rewardedVideoAd.RewardedVideoAdDidFailWithError = (delegate (string error)
		{
			Debug.Log("RewardedVideo ad failed to load with error: " + error);
			AdManager.instance.FVideoCallBack(1, "load failed:" + error + " -- channel:facebook");
		});
		rewardedVideoAd.RewardedVideoAdWillLogImpression = (delegate ()
		{
			Debug.Log("RewardedVideo ad logged impression.");
		});
		rewardedVideoAd.RewardedVideoAdDidClick = (delegate ()
		{
			Debug.Log("RewardedVideo ad clicked.");
		});
		rewardedVideoAd.rewardedVideoAdComplete = (delegate ()
		{
			// Completion code 2 is forwarded by AdManager to the game before its base-class call.
			AdManager.instance.FVideoCallBack(2, "video complete -- channel:facebook");
		});
		rewardedVideoAd.RewardedVideoAdDidClose = (delegate ()
		{
			Debug.Log("Rewarded video ad did close.");
			didClose = true;
			if (rewardedVideoAd != null) rewardedVideoAd.Dispose();
			AdManager.instance.FVideoCallBack(3, "video close  -- channel:facebook");
		});
		rewardedVideoAd.rewardedVideoAdActivityDestroyed = (delegate ()
		{
			if (!didClose)
			{
				Debug.Log("Rewarded video activity destroyed without being closed first.");
				Debug.Log("Game should resume. User should not get a reward.");
			}
		});
		rewardedVideoAd.LoadAd();
	}

	public bool ShowRewardedVideo()
	{
		if (rewardedVideoAd == null)
		{
			return false;
		}
		else
		{
			Debug.Log("IsValid--" + rewardedVideoAd.IsValid());
			// Needs both a recorded load and a current IsValid; a miss on either reports code 1
			// "not yet" and returns false.
			if (isVideoLoaded)
			{
				if (rewardedVideoAd.IsValid())
				{
					rewardedVideoAd.Show();
					isVideoLoaded = false;
					return true;
				}
				else
				{
					AdManager.instance.FVideoCallBack(1, "not yet");
				}
			}
			else
			{
				AdManager.instance.FVideoCallBack(1, "not yet");
			}
		}
		return false;
	}
}
