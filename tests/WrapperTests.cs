/*
 * Drives the rewarded, fullscreen and interstitial wrappers over a native layer that only records
 * calls: a wrapper loads on creation, loads again after a failed load or a completed show, answers
 * only events for its own ad id, completes a view once, and forces completion of an interstitial
 * that never reports being shown.
 */
using System.Collections.Generic;
using Fancy.Mob.Internal.Ads;
using Xunit;

/// <summary>The wrappers' rules, with AdsEvents raised directly as the native layer would.</summary>
public class WrapperTests
{
    /// <summary>
    /// Records each load, show, banner and splash call as text, in order, and does nothing else.
    /// </summary>
    class RecordingNativeAds : INativeAds
    {
        public readonly List<string> Calls = new List<string>();

        public void Init(AdSlots adSlots) { }
        public string GetProviderName() { return "Recording"; }
        public bool ShouldEnableAutoLoad() { return true; }
        public void LoadRewardedVideoAd(string adId) { Calls.Add("load " + adId); }
        public void ShowRewardedVideoAd(string adId) { Calls.Add("show " + adId); }
        public void LoadInterstitialAd(string adId) { Calls.Add("load " + adId); }
        public void ShowInterstitialAd() { Calls.Add("show interstitial"); }
        public void LoadFullscreenVideoAd(string adId) { Calls.Add("load " + adId); }
        public void ShowFullscreenVideoAd() { Calls.Add("show fullscreen"); }
        public void DisplayBannerAd(string adId, BannerAdPosition adPosition) { Calls.Add("banner " + adId); }
        public void RemoveBannerAd() { Calls.Add("remove banner"); }
        public void ShowSplashAd(string adId) { Calls.Add("splash " + adId); }
    }

    [Fact]
    public void A_failed_load_is_loaded_again()
    {
        Game.Reset();
        var native = new RecordingNativeAds();
        new RewardedVideoAd(native, "rv");
        new FullscreenVideoAd(native, "full");
        AdsEvents.OnRewardedVideoFailedToLoadEvent("rv", "no fill");
        AdsEvents.OnFullscreenVideoFailedToLoadEvent("full", "no fill");
        // Creating each wrapper issued one load, and each failure added one more, giving four
        // calls in creation order.
        Assert.True(Game.RunFrames(() => native.Calls.Count == 4));
        Assert.Equal(new[] { "load rv", "load full", "load rv", "load full" }, native.Calls);
    }

    [Fact]
    public void A_view_completes_once_and_a_failure_to_play_gives_no_reward()
    {
        Game.Reset();
        var ad = new RewardedVideoAd(new RecordingNativeAds(), "rv");
        var results = new List<bool>();
        AdsEvents.OnRewardedVideoLoadedEvent("rv");
        ad.OnCompleted = results.Add;
        ad.Show();
        AdsEvents.OnRewardedVideoGotRewardEvent("rv");
        AdsEvents.OnRewardedVideoClosedEvent("rv");

        AdsEvents.OnRewardedVideoLoadedEvent("rv");
        ad.OnCompleted = results.Add;
        ad.Show();
        AdsEvents.OnRewardedVideoFailedToPlayEvent("rv", "broken");
        // The first view got its reward before closing and completes true; the second failed to
        // play and completes false, each once.
        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void An_event_for_another_ad_id_is_ignored()
    {
        Game.Reset();
        var ad = new InterstitialAd(new RecordingNativeAds(), "inter");
        AdsEvents.OnInterstitialLoadedEvent("other");
        Assert.False(ad.IsLoaded());
        AdsEvents.OnInterstitialLoadedEvent("inter");
        Assert.True(ad.IsLoaded());
    }

    [Fact]
    public void The_interstitial_completes_by_force_when_no_shown_event_comes_within_5_seconds()
    {
        Game.Reset();
        var native = new RecordingNativeAds();
        var ad = new InterstitialAd(native, "inter");
        AdsEvents.OnInterstitialLoadedEvent("inter");
        int completed = 0;
        ad.OnCompleted = () => completed++;
        ad.Show();

        // No shown event comes, so nothing completes in the first 4.5 seconds, but the forced
        // completion arrives before 6 seconds have passed.
        Assert.False(Game.RunFrames(() => completed > 0, 4.5));
        Assert.True(Game.RunFrames(() => completed > 0, 1.5));
        // After the forced completion the wrapper loads its id again.
        Assert.Equal(new[] { "load inter", "show interstitial", "load inter" }, native.Calls);
    }
}
