// Stand-ins for Unity Ads (rewarded videos) and Google Mobile Ads (interstitials and banners):
// every ad loads at once and plays to its end, and each says what a player would see.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        /// <summary>
        /// IsReady ignores the placement id here, so every placement reads ready after Initialize;
        /// in Unity Ads each placement loads and reports readiness on its own.
        /// </summary>
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: the " + placementId + " video plays");
            Engine.Later(() => options.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            UnityEngine.Debug.Log("AdMob: the interstitial shows");
            loaded = false;
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) => UnityEngine.Debug.Log("AdMob: the banner shows");
        public void Destroy() => UnityEngine.Debug.Log("AdMob: the banner is gone");
    }
}
