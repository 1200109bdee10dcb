/*
 * Checks the three ways to start the plug-in from the settings asset, each calling back before it
 * returns, and the exceptions thrown when the settings or the loader asset are missing.
 */
using System;
using System.IO;
using Fancy.Mob;
using Fancy.Mob.Internal;
using Xunit;

public class StartTests
{
    [Fact]
    public void InitAll_loads_the_settings_starts_both_halves_and_calls_back()
    {
        Game.Reset();
        bool inited = false;
        // The callback records FancyAds.IsInited, so the assert below shows ads were up when it
        // ran.
        FancyMobBehaviour.Instance.InitAll(() => inited = FancyAds.IsInited());

        Assert.True(inited);
        Assert.True(FancyAds.IsInited());
        Assert.True(FancyAnalytics.IsInited());
    }

    [Fact]
    public void InitAdsOnly_and_InitAnalyticsOnly_start_their_half_alone()
    {
        Game.Reset();
        bool inited = false;
        FancyMobBehaviour.Instance.InitAdsOnly(() => inited = true);
        Assert.True(inited && FancyAds.IsInited() && !FancyAnalytics.IsInited());

        Game.Reset();
        inited = false;
        FancyMobBehaviour.Instance.InitAnalyticsOnly(() => inited = true);
        Assert.True(inited && FancyAnalytics.IsInited() && !FancyAds.IsInited());
    }

    [Fact]
    public void A_missing_loader_or_settings_throws()
    {
        // A loader of {} has no _settings section, which gives the null settings message.
        Game.Reset("{}");
        Assert.Equal("FancySettings is null!", Assert.Throws<Exception>(() => FancyMobBehaviour.Instance.InitAll(null)).Message);

        File.Delete(Game.LoaderAsset);
        Assert.Contains("FancySettingsLoader", Assert.Throws<Exception>(() => FancyMobBehaviour.Instance.InitAll(null)).Message);
    }
}
