#if UNITY_ANDROID
using TouTiao;

namespace Fancy.Mob.Internal.Ads
{
    /// <summary>
    /// 头条(TouTiao) Android 广告 SDK 的桥接。SDK 在自己的线程回调，每个回调都交给 Unity 线程，
    /// 在那里作为对应的 AdsEvents 事件发出。
    /// </summary>
    public class TTAndroidNativeAds : INativeAds, IAdListener
    {
        AdNative _adNative;
        string _interstitialAdId;
        string _fullscreenVideoAdId;

        public void Init(AdSlots adSlots)
        {
            UnityThreadDispatcher.Init();
            _adNative = new AdNative(adSlots.AdsAppId, this);
        }

        public string GetProviderName()
        {
            return "TouTiao";
        }

        /// <summary>
        /// SDK 不会自己加载广告，由包装类加载。
        /// </summary>
        public bool ShouldEnableAutoLoad()
        {
            return true;
        }

        public void LoadRewardedVideoAd(string adId)
        {
            _adNative.LoadAd(AdType.RewardedVideo, adId);
        }

        public void ShowRewardedVideoAd(string adId)
        {
            _adNative.ShowAd(AdType.RewardedVideo, adId);
        }

        public void LoadInterstitialAd(string adId)
        {
            _interstitialAdId = adId;
            _adNative.LoadAd(AdType.Interstitial, adId);
        }

        public void ShowInterstitialAd()
        {
            _adNative.ShowAd(AdType.Interstitial, _interstitialAdId);
        }

        public void LoadFullscreenVideoAd(string adId)
        {
            _fullscreenVideoAdId = adId;
            _adNative.LoadAd(AdType.FullscreenVideo, adId);
        }

        public void ShowFullscreenVideoAd()
        {
            _adNative.ShowAd(AdType.FullscreenVideo, _fullscreenVideoAdId);
        }

        public void DisplayBannerAd(string adId, BannerAdPosition adPosition)
        {
            _adNative.ShowBanner(adId, adPosition == BannerAdPosition.Top);
        }

        public void RemoveBannerAd()
        {
            _adNative.RemoveBanner();
        }

        public void ShowSplashAd(string adId)
        {
            _adNative.ShowSplash(adId);
        }

        void IAdListener.OnAdLoaded(AdType type, string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                switch (type)
                {
                    case AdType.RewardedVideo: AdsEvents.OnRewardedVideoLoadedEvent?.Invoke(adId); break;
                    case AdType.Interstitial: AdsEvents.OnInterstitialLoadedEvent?.Invoke(adId); break;
                    case AdType.FullscreenVideo: AdsEvents.OnFullscreenVideoLoadedEvent?.Invoke(adId); break;
                }
            });
        }

        void IAdListener.OnAdFailedToLoad(AdType type, string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                switch (type)
                {
                    case AdType.RewardedVideo: AdsEvents.OnRewardedVideoFailedToLoadEvent?.Invoke(adId, error); break;
                    case AdType.Interstitial: AdsEvents.OnInterstitialFailedEvent?.Invoke(adId, error); break;
                    case AdType.FullscreenVideo: AdsEvents.OnFullscreenVideoFailedToLoadEvent?.Invoke(adId, error); break;
                }
            });
        }

        void IAdListener.OnAdShown(AdType type, string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                switch (type)
                {
                    case AdType.Interstitial: AdsEvents.OnInterstitialShownEvent?.Invoke(adId); break;
                    case AdType.Banner: AdsEvents.OnBannerShownEvent?.Invoke(adId); break;
                }
            });
        }

        void IAdListener.OnAdRewarded(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() => AdsEvents.OnRewardedVideoGotRewardEvent?.Invoke(adId));
        }

        void IAdListener.OnAdClosed(AdType type, string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                switch (type)
                {
                    case AdType.RewardedVideo: AdsEvents.OnRewardedVideoClosedEvent?.Invoke(adId); break;
                    case AdType.Interstitial: AdsEvents.OnInterstitialClosedEvent?.Invoke(adId); break;
                    case AdType.FullscreenVideo: AdsEvents.OnFullscreenVideoClosedEvent?.Invoke(adId); break;
                    case AdType.Splash: AdsEvents.OnSplashCompletedEvent?.Invoke(); break;
                }
            });
        }

        void IAdListener.OnAdFailedToShow(AdType type, string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                switch (type)
                {
                    case AdType.RewardedVideo: AdsEvents.OnRewardedVideoFailedToPlayEvent?.Invoke(adId, error); break;
                    case AdType.Interstitial: AdsEvents.OnInterstitialFailedEvent?.Invoke(adId, error); break;
                    case AdType.FullscreenVideo: AdsEvents.OnFullscreenVideoFailedToPlayEvent?.Invoke(adId, error); break;
                    case AdType.Banner: AdsEvents.OnBannerFailedEvent?.Invoke(adId, error); break;
                    case AdType.Splash: AdsEvents.OnSplashFailedEvent?.Invoke(error); break;
                }
            });
        }
    }
}
#endif
