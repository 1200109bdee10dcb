using Fancy.Mob.Internal;
using Fancy.Mob.Internal.Ads;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Fancy.Mob{
    /**
     * 广告 SDK 管理，包括初始化和广告的Api。
     *
     * 使用前请先在菜单 FancyMob -> Open Settings 打开设置面板进行设置。
     */
    internal static class FancyAds{
        private static bool s_inited;
        private static Action s_onInited;

        private static INativeAds s_nativeAds;
        private static RewardedVideoAd[] s_rewardedVideoAds;
        private static InterstitialAd s_interstitialAd;
        private static FullscreenVideoAd s_fullscreenVideoAd;
        private static BannerAd s_bannerAd;
        private static SplashAd s_splashAd;

        public static bool autoLoad = true;

        // server config
        internal static bool activeOnServer = true;

        public static bool IsInited () {
            return s_inited;
        }

        public static void Init (AdSlots adSlots, Action onInited) {
            if (adSlots == null) {
                throw new Exception("AdSlots is null!");
            }

            if (adSlots.Provider == ProviderType.None) {
                s_inited = true;
                if (onInited != null) {
                    onInited();
                }
                return;
            }

            CreateNativeAds(adSlots);

            var rewardVideoAdIds = adSlots.RewardVideoAdIds;
            if (rewardVideoAdIds != null && rewardVideoAdIds.Length > 0 && !string.IsNullOrEmpty(rewardVideoAdIds[0])) {
                s_rewardedVideoAds = new RewardedVideoAd[rewardVideoAdIds.Length];
                for (int i = 0; i < rewardVideoAdIds.Length; i++) {
                    if (!string.IsNullOrEmpty(rewardVideoAdIds[i])) {
                        s_rewardedVideoAds[i] = new RewardedVideoAd(s_nativeAds, rewardVideoAdIds[i]);
                    }
                }
            }

            var interstitialAdId = adSlots.InterstitialAdId;
            if (!string.IsNullOrEmpty(interstitialAdId)) {
                s_interstitialAd = new InterstitialAd(s_nativeAds, interstitialAdId);
            }

            var fullscreenVideoAdId = adSlots.FullscreenVideoAdId;
            if (!string.IsNullOrEmpty(fullscreenVideoAdId)) {
                s_fullscreenVideoAd = new FullscreenVideoAd(s_nativeAds, fullscreenVideoAdId);
            }

            var bannerAdId = adSlots.BannerAdId;
            if (!string.IsNullOrEmpty(bannerAdId)) {
                s_bannerAd = new BannerAd(s_nativeAds, bannerAdId);
            }

            var splashAdId = adSlots.SplashAdId;
            if (!string.IsNullOrEmpty(splashAdId)) {
                s_splashAd = new SplashAd(s_nativeAds, splashAdId, adSlots.DontDisplaySplashOnFirstLaunch);
            }

            s_inited = true;
            if (adSlots.UseConfigOnServer && AdsServerConfig.ShouldCheckServerConfig()) {
                s_onInited = onInited;
                FancyMobBehaviour.Instance.StartCoroutine(AdsServerConfig.CheckServerConfig(OnServerConfigResponse));
            } else {
                if (onInited != null) {
                    onInited();
                }
            }
        }

        public static bool IsEnabled(){
            return activeOnServer && s_nativeAds != null;
        }

        private static void OnServerConfigResponse (ConfigResponse response) {
            if (response != null) {
                AdsServerConfig.ApplyServerConfig(response);
            }

            if (s_onInited != null) {
                s_onInited();
                s_onInited = null;
            }
        }

        private static void CreateNativeAds (AdSlots adSlots) {
#if UNITY_ANDROID
            s_nativeAds = new TTAndroidNativeAds();
#elif UNITY_IOS
            s_nativeAds = new TTIosNativeAds();
#else
            throw new Exception("Not support operation system！");
#endif
            s_nativeAds.Init(adSlots);
            autoLoad = s_nativeAds.ShouldEnableAutoLoad();
            Debug.Log("[FancyAds] Init ads with provider " + s_nativeAds.GetProviderName() + ", autoload: " + autoLoad);
        }

        public static bool IsRewardedVideoAvailable(int index){
            return s_rewardedVideoAds != null && s_rewardedVideoAds[index] != null && s_rewardedVideoAds[index].IsLoaded();
        }

        public static void ShowRewardedVideo(int index, Action<bool> onComplete) {
            if(s_rewardedVideoAds == null || s_rewardedVideoAds[index] == null){
                Debug.Log("[FancyAds] No registered rewarded video ad slot. Index: " + index);
            }else if(!s_rewardedVideoAds[index].IsLoaded()){
                Debug.Log("[FancyAds] Rewarded video ad is not loaded yet. Index: " + index);
            }else{
                Debug.Log("[FancyAds] Displaying a rewarded video ad with index: " + index);

                s_rewardedVideoAds[index].OnCompleted = onComplete;
                s_rewardedVideoAds[index].Show();
                return;
            }

            if(onComplete != null){
                onComplete(false);
            }
        }

        public static bool IsInterstitialAvailable(){
            return s_interstitialAd != null && s_interstitialAd.IsLoaded();
        }

        public static void ShowInterstitial(Action onComplete){
            if(s_interstitialAd == null){
                Debug.Log("[FancyAds] No registered intersitial ad slot.");
            }else if(!s_interstitialAd.IsLoaded()){
                Debug.Log("[FancyAds] Intersitial ad is not loaded yet.");
            }else{
                s_interstitialAd.OnCompleted = onComplete;
                s_interstitialAd.Show();
                return;
            }

            if(onComplete != null){
                onComplete();
            }
        }

        public static bool IsFullscreenVideoAvailable(){
            return s_fullscreenVideoAd != null && s_fullscreenVideoAd.IsLoaded();
        }

        public static void ShowFullscreenVideo(Action onComplete){
            if(s_fullscreenVideoAd == null){
                Debug.Log("[FancyAds] No registered fullscreen ad slot.");
            }else if(!s_fullscreenVideoAd.IsLoaded()){
                Debug.Log("[FancyAds] Fullscreen ad is not loaded yet.");
            }else{
                s_fullscreenVideoAd.OnCompleted = onComplete;
                s_fullscreenVideoAd.Show();
                return;
            }

            if(onComplete != null){
                onComplete();
            }
        }

        public static bool IsBannerAvailable () {
            return s_bannerAd != null;
        }

        public static void ShowBanner (bool isAtBottom, Action onAdDisplayed, Action onAdFailed) {
            s_bannerAd.OnAdShown = onAdDisplayed;
            s_bannerAd.OnAdFailed = onAdFailed;

            s_bannerAd.Show(isAtBottom ? BannerAdPosition.Bottom : BannerAdPosition.Top);
        }

        public static void HideBanner () {
            s_bannerAd.Hide();
        }

        public static bool IsSplashAvailable () {
            return s_splashAd != null;
        }

        public static void ShowSplash (Action onComplete, bool autoCleanup) {
            if (s_splashAd == null) {
                if (onComplete != null) {
                    onComplete();
                }
            }else{
                s_splashAd.onComplete = onComplete;
                if (autoCleanup) {
                    s_splashAd.cleanupAction = CleanupSplash;
                }

                s_splashAd.Show();
            }
        }

        public static void CleanupSplash () {
            if (s_splashAd != null) {
                s_splashAd.Destroy();
                s_splashAd = null;
            }
        }
    }
}
