// Stand-in for the maker's SDK (HulaDll) and the empty Boom namespace: not the real SDK.
// SdksManager passes page/video/banner requests to the project's IAdManager and turns its result
// codes (0 loaded, 1 failed, 2 video completed, 3 closed) into AdState callbacks for the game.
// PurchaseManager is a billing stand-in that always answers unpaid and restores nothing;
// analytics calls are recorded in SdksManager.events and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Boom
{
    internal static class Namespace { }
}

public enum AdState { loaded, failed, timeout, successed, closed }
public enum PurchaseState { successed, failed }
public enum BannerPostion { TOP, BOTTOM }
public delegate void AdDelegate(AdState state, string msg);
public delegate void PurchaseDelegate(PurchaseState state, string id);

namespace HulaDll
{

    /// <summary>The SDK's ad manager base; the project fills it in (AdManager).</summary>
    public abstract class IAdManager : MonoBehaviour
    {
        public int TimeOut;
        public string googleAppId_Android;
        public string fbInterstitials, fbInterstitials_Android, mobInterstitials, mobInterstitials_Android;
        public string fbVideos, fbVideos_Android, mobVideos, mobVideos_Android;
        public string mobBanners, mobBanner_Android, fbBanners, fbBanner_Android;
        public bool interstitialsLoad, bannerLoad;
        internal AdDelegate page, video, banner;

        public abstract void InitAd();
        protected internal abstract bool IsShowInterstitial();
        protected internal abstract bool IsShowVideo();
        protected internal abstract void LoadFBInterstitia(string id);
        protected internal abstract void LoadFBVideo(string id);
        protected internal abstract void LoadMobInterstitia(string id);
        protected internal abstract void LoadMobVideo(string id);
        protected internal abstract void LoadFBBanner(string id);
        protected internal abstract void LoadMobBanner(string id);
        protected internal abstract void LoadInterstitialFailed(int code, string mgs);
        protected internal abstract void LoadVideoFaied(int code, string mgs);
        protected internal abstract void LoadBannerFailed(int code, string mgs);
        protected internal abstract void ShowInterstitial(int type, string mgs);
        protected internal abstract void ShowVideo(int type, string mgs);
        protected internal abstract void LoadTimeOut();

        protected void FInterstitiaCall(int code, string mgs) { PageCall(code, mgs, () => LoadFBInterstitia(fbInterstitials)); }
        protected void MobInterstitiaCall(int code, string mgs) { PageCall(code, mgs, () => LoadMobInterstitia(mobInterstitials)); }
        protected void FVideoCall(int code, string mgs) { VideoCall(code, mgs, () => LoadFBVideo(fbVideos)); }
        protected void MobVideoCall(int code, string mgs) { VideoCall(code, mgs, () => LoadMobVideo(mobVideos)); }
        protected void FBBannerCall(int code, string mgs) { BannerCall(code, mgs); }
        protected void MobBannerCall(int code, string mgs) { BannerCall(code, mgs); }

        void PageCall(int code, string mgs, System.Action reload)
        {
            if (code == 0) interstitialsLoad = true;
            if (code == 1) LoadInterstitialFailed(code, mgs);
            if (code == 3) { Send(page, AdState.closed, mgs); reload(); }
        }

        void VideoCall(int code, string mgs, System.Action reload)
        {
            if (code == 0) Send(video, AdState.loaded, mgs);
            if (code == 1) LoadVideoFaied(code, mgs);
            if (code == 2) Send(video, AdState.successed, mgs);
            if (code == 3) { Send(video, AdState.closed, mgs); reload(); }
        }

        void BannerCall(int code, string mgs)
        {
            if (code == 0) { bannerLoad = true; Send(banner, AdState.loaded, mgs); }
            if (code == 1) { LoadBannerFailed(code, mgs); Send(banner, AdState.failed, mgs); }
        }

        internal static void Send(AdDelegate to, AdState state, string mgs)
        {
            Debug.Log("SdksManager: " + state + " " + mgs);
            if (to != null) to(state, mgs);
        }
    }
}

/// <summary>The SDK's entry point, carried by the AdObj prefab next to the project's AdManager.</summary>
public class SdksManager : MonoBehaviour
{
    public static bool isInit;
    public static SdksManager instance;
    public static readonly List<string> events = new List<string>();
    HulaDll.IAdManager ads;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        ads = GetComponent<HulaDll.IAdManager>();
        isInit = true;
    }

    public void InitAd(AdDelegate page, AdDelegate video, AdDelegate banner)
    {
        ads.page = page;
        ads.video = video;
        ads.banner = banner;
        ads.InitAd();
        ads.LoadFBInterstitia(ads.fbInterstitials);
        ads.LoadMobInterstitia(ads.mobInterstitials);
        ads.LoadFBVideo(ads.fbVideos);
        ads.LoadMobVideo(ads.mobVideos);
        ads.LoadMobBanner(ads.mobBanners);
        ads.LoadFBBanner(ads.fbBanners);
    }

    public void ShowPage(string msg = "")
    {
        Debug.Log("SdksManager.ShowPage");
        if (!ads.IsShowInterstitial()) HulaDll.IAdManager.Send(ads.page, AdState.failed, "no page ad");
    }

    public void ShowVideo(string msg = "")
    {
        Debug.Log("SdksManager.ShowVideo");
        if (!ads.IsShowVideo()) HulaDll.IAdManager.Send(ads.video, AdState.failed, "no video ad");
    }

    public void ShowBanner(BannerPostion position) { ads.gameObject.SendMessage("ShowBannerIsLoad"); }

    public void CloseBanner() { ads.gameObject.SendMessage("HideBanner"); }

    public void UpdateUMengEvent(string id) { Record("UMengEvent " + id); }
    public void LevelStartAnalytics(int level) { Record("LevelStart " + level); }
    public void LevelSuccessAnalytics(int level) { Record("LevelSuccess " + level); }
    public void LevelFailAnalytics(int level) { Record("LevelFail " + level); }
    public void SetUserLevelAnalytics(int level) { Record("SetUserLevel " + level); }

    static void Record(string e)
    {
        events.Add(e);
        Debug.Log("Analytics: " + e);
    }
}

/// <summary>Billing stand-in: every purchase answers unpaid, restore finds nothing.</summary>
public class PurchaseManager
{
    public static readonly PurchaseManager Instance = new PurchaseManager();
    /// <summary>Only test code sets this.</summary>
    public bool paid;
    PurchaseDelegate callback;

    public void SetCallback(PurchaseDelegate cb) { callback = cb; }

    public void OnPurchaseClicked(int id)
    {
        PurchaseState state = paid ? PurchaseState.successed : PurchaseState.failed;
        Debug.Log("Purchase " + id + ": " + state);
        if (callback != null) callback(state, id.ToString());
    }

    public void RestorePurchases() { Debug.Log("RestorePurchases: nothing to restore"); }
}
