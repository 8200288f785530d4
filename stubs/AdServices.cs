// Stand-ins for the ad services (GoogleMobileAds.Api, AudienceNetwork) and the empty
// Facebook.Unity.Example namespace: not the real SDKs. Every ad loads at once; a shown video is
// reported watched to the end, then closed; a shown interstitial is then closed.
using System;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal static class Namespace { }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }
    public enum AdSize { SmartBanner }
    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
    public class Reward : EventArgs { public string Type; public double Amount; }

    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause) { }
        public static void Initialize(string appId) { Debug.Log("MobileAds.Initialize " + appId); }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        public class Builder
        {
            public Builder AddTestDevice(string id) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>What the three Google ad kinds share: events, load and show.</summary>
    public class GoogleAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected bool loaded;
        public bool visible;
        public bool IsLoaded() { return loaded; }
        protected void Loaded() { loaded = true; if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); }
        protected void Opened() { loaded = false; if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty); }
        protected void Closed() { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); }
        public void Destroy() { loaded = false; }
    }

    public class InterstitialAd : GoogleAd
    {
        public InterstitialAd(string id) { }
        /// <summary>
        /// In this stub, loading completes at once and OnAdLoaded is raised before LoadAd returns;
        /// in the real SDK, loading is asynchronous and the event comes later.
        /// </summary>
        public void LoadAd(AdRequest request) { Loaded(); }
        /// <summary>
        /// The real Show puts the ad on screen, and OnAdClosed follows when the user dismisses it;
        /// here OnAdOpening and then OnAdClosed are raised immediately.
        /// </summary>
        public void Show() { Opened(); Closed(); }
    }

    public class BannerView : GoogleAd
    {
        public BannerView(string id, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { Loaded(); }
        public void Show() { visible = true; }
        public void Hide() { visible = false; }
    }

    public class RewardBasedVideoAd : GoogleAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string id) { Loaded(); }
        public void Show()
        {
            Opened();
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            // In this stub, every shown video pays a fixed reward; the real SDK raises
            // OnAdRewarded with the ad unit's reward, and only when the user earns it.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            Closed();
        }
    }
}

namespace AudienceNetwork
{
    public enum AdPosition { TOP, BOTTOM, CUSTOM }
    public enum AdSize { BANNER_HEIGHT_50 }

    /// <summary>What the three Audience Network ad kinds share.</summary>
    public class FacebookAd
    {
        protected bool valid, disposed;
        public static implicit operator bool(FacebookAd ad) { return ad != null && !ad.disposed; }
        public void Register(GameObject gameObject) { }
        public bool IsValid() { return valid && !disposed; }
        public void Dispose() { disposed = true; valid = false; }
    }

    public class InterstitialAd : FacebookAd
    {
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, interstitialAdDidClose, interstitialAdActivityDestroyed;
        public Action<string> InterstitialAdDidFailWithError;
        public InterstitialAd(string id) { }
        public void LoadAd() { valid = true; InterstitialAdDidLoad(); }
        public void Show() { InterstitialAdWillLogImpression(); interstitialAdDidClose(); }
    }

    public class RewardedVideoAd : FacebookAd
    {
        public Action RewardedVideoAdDidLoad, RewardedVideoAdWillLogImpression, RewardedVideoAdDidClick, rewardedVideoAdComplete, RewardedVideoAdDidClose, rewardedVideoAdActivityDestroyed;
        public Action<string> RewardedVideoAdDidFailWithError;
        public RewardedVideoAd(string id) { }
        public void LoadAd() { valid = true; RewardedVideoAdDidLoad(); }
        public void Show() { RewardedVideoAdWillLogImpression(); rewardedVideoAdComplete(); RewardedVideoAdDidClose(); }
    }

    public class AdView : FacebookAd
    {
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;
        public bool visible;
        public AdView(string id, AdSize size) { }
        public void LoadAd() { valid = true; AdViewDidLoad(); }
        public void Show(AdPosition position) { visible = true; }
        public void Show(double y) { visible = true; }
    }
}
