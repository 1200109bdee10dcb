/*
 * Defines the contract that each ad platform implements: Init receives the slot configuration, and
 * then each ad format is driven through its own load and show calls.
 */
namespace Fancy.Mob.Internal.Ads
{

    /// <summary>
    /// 广告平台的接口，
    /// </summary>
    public interface INativeAds
    {

        /// <summary>
        /// 初始化
        /// </summary>
        void Init(AdSlots adSlots);

        string GetProviderName();
        /// <summary>
        /// 是否启动自动广告填充
        /// </summary>
        bool ShouldEnableAutoLoad();

        void LoadRewardedVideoAd(string adId);
        void ShowRewardedVideoAd(string adId);

        void LoadInterstitialAd(string adId);
        /// <summary>
        /// Unlike ShowRewardedVideoAd, this takes no ad id, so the implementation chooses which ad
        /// is shown.
        /// </summary>
        void ShowInterstitialAd();

        void LoadFullscreenVideoAd(string adId);
        void ShowFullscreenVideoAd();

        void DisplayBannerAd(string adId, BannerAdPosition adPosition);
        void RemoveBannerAd();

        void ShowSplashAd(string adId);

    }
}
