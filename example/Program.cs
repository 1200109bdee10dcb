// The host's part and a game's start. As Unity would, it runs the stand-in engine's frames; as a
// game script would, it starts the plug-in and makes each call once, printing every callback.
using System;
using System.Threading;
using Fancy.Mob;
using Fancy.Mob.Internal;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Call("InitAll", done => FancyMobBehaviour.Instance.InitAll(done));
        Console.WriteLine("[Example] FancyAds.IsEnabled(): " + FancyAds.IsEnabled());

        FancyAnalytics.OnGameStarted("level-1");
        if (FancyAds.IsEnabled())
        {
            Call("Splash", done => FancyAds.ShowSplash(done, true));
            RunFrames(() => FancyAds.IsRewardedVideoAvailable(0) && FancyAds.IsInterstitialAvailable() && FancyAds.IsFullscreenVideoAvailable());
            Call("Rewarded video 0", done => FancyAds.ShowRewardedVideo(0, rewarded => { Console.WriteLine("[Example] rewarded: " + rewarded); done(); }));
            Call("Interstitial", done => FancyAds.ShowInterstitial(done));
            Call("Fullscreen video", done => FancyAds.ShowFullscreenVideo(done));
            Call("Banner at the bottom", done => FancyAds.ShowBanner(true, done, () => { Console.WriteLine("[Example] banner failed"); done(); }));
            FancyAds.HideBanner();
        }
        else
        {
            Console.WriteLine("[Example] Ads are disabled for this version: none shown");
        }
        FancyAnalytics.OnGameFinished("level-1");
        FancyAnalytics.TrackCustomEvent("example_finished", "level-1");
    }

    /// <summary>Starts a call, then runs frames until its callback comes.</summary>
    static void Call(string name, Action<Action> start)
    {
        bool done = false;
        start(() => done = true);
        RunFrames(() => done);
        Console.WriteLine($"[Example] {name}: {(done ? "completed" : "no callback within 10 s")}");
    }

    /// <summary>About 60 frames a second, for at most 10 seconds.</summary>
    static void RunFrames(Func<bool> until)
    {
        for (var end = DateTime.UtcNow.AddSeconds(10); !until() && DateTime.UtcNow < end; Thread.Sleep(16))
        {
            FrameLoop.RunFrame();
        }
    }
}
