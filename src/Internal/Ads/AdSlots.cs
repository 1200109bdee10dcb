/*
 * Serializable Inspector settings for the ads module: which ad provider to use, its SDK app key,
 * whether to consult the server config, and one ad id per ad kind. The tooltips ask for an id to
 * be left empty when that kind of ad is not wanted.
 */
using UnityEngine;

namespace Fancy.Mob.Internal.Ads
{
    [System.Serializable]
    public class AdSlots
    {
        [Tooltip("广告提供商类型")]
        public ProviderType Provider;

        [Tooltip("广告 SDK 的 key")]
        public string AdsAppId;

        [Header("Server Config")]
        [Tooltip("使用服务器上的配置，可临时关闭特定版本 app 的广告")]
        public bool UseConfigOnServer;

        [Header("Rewarded Video")]
        [Tooltip("如不需要激励视频广告，请留空")]
        public string[] RewardVideoAdIds;

        [Header("Interstitial")]
        [Tooltip("如不需要插屏广告，请留空")]
        public string InterstitialAdId;

        [Header("Fullscreen")]
        [Tooltip("如不需要全屏视频广告，请留空")]
        public string FullscreenVideoAdId;

        [Header("Banner")]
        [Tooltip("如不需要横条广告，请留空")]
        public string BannerAdId;

        [Header("Splash")]
        [Tooltip("如不需要开屏广告，请留空")]
        public string SplashAdId;
        /// <summary>
        /// Defaults to true, so a fresh slot skips the splash on first launch unless unticked.
        /// </summary>
        [Tooltip("第一次启动 app 不显示开屏广告")]
        public bool DontDisplaySplashOnFirstLaunch = true;
    }
}
