/*
 * Drives the analytics half through full launches and reads back what it prints: the Umeng vendor
 * from the settings asset starts with its key and channel and logs level and custom events, a None
 * vendor leaves it off, and the launch count persists in the prefs file.
 */
using System;
using System.IO;
using System.Text.Json;
using Fancy.Mob;
using Xunit;

public class AnalyticsTests
{
    [Fact]
    public void Umeng_is_started_from_the_config_and_gets_level_and_custom_events()
    {
        string log = Game.Log(() =>
        {
            Game.Launch();
            FancyAnalytics.OnGameStarted("L1");
            FancyAnalytics.OnGameFinished("L1");
            FancyAnalytics.OnGameFailed("L2", "time out");
            FancyAnalytics.TrackCustomEvent("buy", "sword");
        });
        Assert.True(FancyAnalytics.IsEnabled());
        Assert.Contains("[Umeng] Start with app key umeng-key, channel test", log);
        Assert.Contains("[Umeng] Start level L1", log);
        Assert.Contains("[Umeng] Finish level L1", log);
        Assert.Contains("[Umeng] Fail level L2", log);
        Assert.Contains("[Umeng] Event buy: sword", log);
    }

    [Fact]
    public void Vendor_None_leaves_analytics_off()
    {
        // Swapping the quoted vendor value sets the analytics vendor to None while the ad slots
        // stay as they are.
        string log = Game.Log(() => Game.Launch(Game.Settings.Replace("\"Umeng\"", "\"None\"")));
        Assert.False(FancyAnalytics.IsEnabled() || FancyAnalytics.IsInited());
        Assert.DoesNotContain("[Umeng]", log);
    }

    [Fact]
    public void The_launch_count_rises_by_one_per_start_and_is_saved_for_the_next_launch()
    {
        // The prefs file lasts for the whole test run, so earlier launches leave their count
        // behind; this launch only sets the baseline.
        Game.Launch();
        int count = FancyAnalytics.GetAppLaunchCount();
        Game.Launch();
        Assert.Equal(count + 1, FancyAnalytics.GetAppLaunchCount());

        var saved = JsonDocument.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")));
        Assert.Equal(count + 1, saved.RootElement.GetProperty("FancyMob_AppLaunchCount").GetInt32());
    }
}
