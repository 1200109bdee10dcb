/*
 * Static delegate fields that carry ad callbacks from the native bridge to the ad wrappers. The
 * TouTiao bridge raises each one through ?.Invoke, so a field with no handler is skipped. They are
 * plain fields rather than events, so attach handlers with +=; using = would drop every other
 * wrapper's handler.
 */
using System;

namespace Fancy.Mob.Internal.Ads
{
    /// <summary>
    /// 原生广告层发出的事件，在 Unity 线程上触发。每个广告包装类都订阅它们，并按广告 id 过滤。
    /// </summary>
    public static class AdsEvents
    {
        // 激励视频：广告 id，或广告 id 和错误
        public static Action<string> OnRewardedVideoLoadedEvent;
        public static Action<string> OnRewardedVideoGotRewardEvent;
        public static Action<string> OnRewardedVideoClosedEvent;
        public static Action<string> OnRewardedVideoExpiredEvent;
        public static Action<string, string> OnRewardedVideoFailedToLoadEvent;
        public static Action<string, string> OnRewardedVideoFailedToPlayEvent;

        // 插屏
        public static Action<string> OnInterstitialLoadedEvent;
        public static Action<string> OnInterstitialShownEvent;
        public static Action<string> OnInterstitialClickedEvent;
        public static Action<string> OnInterstitialClosedEvent;
        public static Action<string> OnInterstitialExpiredEvent;
        /// <summary>
        /// The TouTiao bridge raises this both when a load fails and when a show fails, so a
        /// handler cannot tell the two apart from its arguments.
        /// </summary>
        public static Action<string, string> OnInterstitialFailedEvent;

        // 全屏视频
        public static Action<string> OnFullscreenVideoLoadedEvent;
        public static Action<string> OnFullscreenVideoClosedEvent;
        public static Action<string> OnFullscreenVideoExpiredEvent;
        public static Action<string, string> OnFullscreenVideoFailedToLoadEvent;
        public static Action<string, string> OnFullscreenVideoFailedToPlayEvent;

        // 横条
        public static Action<string> OnBannerShownEvent;
        public static Action<string> OnBannerClickedEvent;
        public static Action<string, string> OnBannerFailedEvent;

        // 开屏：不带广告 id
        public static Action OnSplashCompletedEvent;
        /// <summary>
        /// Its one argument is the error text. The TouTiao bridge raises it when a splash fails to
        /// show, and raises OnSplashCompletedEvent when the SDK reports the splash closed.
        /// </summary>
        public static Action<string> OnSplashFailedEvent;
    }
}
