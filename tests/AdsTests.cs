using System;
using Fancy.Mob;
using Fancy.Mob.Internal.Ads;
using UnityEngine;
using Xunit;

/// <summary>Each ad type through FancyAds, over the TouTiao bridge and the SDK stand-in.</summary>
public class AdsTests
{
    static void LaunchAndLoad()
    {
        Game.Launch();
        Assert.True(Game.RunFrames(() => FancyAds.IsRewardedVideoAvailable(0) && FancyAds.IsRewardedVideoAvailable(1)
            && FancyAds.IsInterstitialAvailable() && FancyAds.IsFullscreenVideoAvailable()));
    }

    [Fact]
    public void Init_makes_a_wrapper_per_non_empty_id_and_provider_None_means_no_ads()
    {
        LaunchAndLoad();
        Assert.True(FancyAds.IsEnabled() && FancyAds.IsBannerAvailable() && FancyAds.IsSplashAvailable());
        Assert.False(FancyAds.IsRewardedVideoAvailable(2));

        // Relaunches with the provider name in the settings text changed from TouTiao to None.
        // Init still completes, but ads, including the banner, report as disabled.
        Game.Launch(Game.Settings.Replace("\"TouTiao\"", "\"None\""));
        Assert.True(FancyAds.IsInited());
        Assert.False(FancyAds.IsEnabled() || FancyAds.IsBannerAvailable());

        // Assert.Throws needs the exact type, so Init must throw System.Exception itself, not a
        // subclass.
        Assert.Throws<Exception>(() => FancyAds.Init(null, null));
    }

    [Fact]
    public void Rewarded_video_rewards_by_index_and_answers_false_at_once_without_a_loaded_slot()
    {
        LaunchAndLoad();
        foreach (int index in new[] { 0, 1 })
        {
            // This is nullable so that the wait can tell "no callback yet" apart from a false
            // result.
            bool? rewarded = null;
            FancyAds.ShowRewardedVideo(index, result => rewarded = result);
            Assert.True(Game.RunFrames(() => rewarded != null));
            Assert.True(rewarded);
        }

        bool? emptySlot = null, notLoaded = null;
        FancyAds.ShowRewardedVideo(2, result => emptySlot = result);
        // Both answers are asserted with no frames run, so false must come back synchronously,
        // both for index 2 and for index 1 before its reload after the view arrives.
        FancyAds.ShowRewardedVideo(1, result => notLoaded = result); // reloading after its view
        Assert.False(emptySlot);
        Assert.False(notLoaded);
        Assert.True(Game.RunFrames(() => FancyAds.IsRewardedVideoAvailable(1)));
    }

    [Fact]
    public void Interstitial_and_fullscreen_video_complete_on_close()
    {
        LaunchAndLoad();
        bool interstitial = false, fullscreen = false;
        string log = Game.Log(() =>
        {
            FancyAds.ShowInterstitial(() => interstitial = true);
            Assert.True(Game.RunFrames(() => interstitial));
            FancyAds.ShowFullscreenVideo(() => fullscreen = true);
            Assert.True(Game.RunFrames(() => fullscreen));
        });
        // The ad ids inter and full are the ones the launch settings give these two slots.
        Assert.Contains("Interstitial for ad id inter closed", log);
        Assert.Contains("Fullscreen video for ad id full closed", log);
    }

    [Fact]
    public void Banner_shows_at_the_bottom_or_top_and_hides()
    {
        Game.Launch();
        string log = Game.Log(() =>
        {
            foreach (bool atBottom in new[] { true, false })
            {
                bool displayed = false;
                // atBottom is true, then false. The stub logs "Showing banner {adId} at the
                // bottom" with ad id banner, which gives the expected "banner banner at the
                // bottom".
                FancyAds.ShowBanner(atBottom, () => displayed = true, null);
                Assert.True(Game.RunFrames(() => displayed));
            }
            FancyAds.HideBanner();
        });
        Assert.Contains("banner banner at the bottom", log);
        Assert.Contains("banner banner at the top", log);
        Assert.Contains("[TouTiao] Removing the banner", log);
    }

    [Fact]
    public void Splash_is_skipped_on_the_first_launch_then_shown_and_cleaned_up()
    {
        // Clearing the saved launch counter makes the next launch the first. There, ShowSplash
        // calls back before returning, and the splash stays available.
        PlayerPrefs.DeleteKey("FancyMob_AppLaunchCount");
        Game.Launch();
        bool completed = false;
        FancyAds.ShowSplash(() => completed = true, false);
        Assert.True(completed);
        Assert.True(FancyAds.IsSplashAvailable());

        Game.Launch();
        completed = false;
        FancyAds.ShowSplash(() => completed = true, true);
        // On the second launch the callback has not yet run on return. It comes only after frames
        // carry the SDK's delayed close report, after which the splash is no longer available.
        Assert.False(completed);
        Assert.True(Game.RunFrames(() => completed));
        Assert.False(FancyAds.IsSplashAvailable());
    }
}
