using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Fancy.Mob;
using Fancy.Mob.Internal;
using Fancy.Mob.Internal.Ads;
using UnityEngine;
using Xunit;

// The plug-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host: the settings asset, the frames, and a fresh launch of the game per test.</summary>
static class Game
{
    public const string Settings = @"{ ""_settings"": {
        ""AndroidAdSlots"": { ""Provider"": ""TouTiao"", ""AdsAppId"": ""app"", ""RewardVideoAdIds"": [""rv0"", ""rv1"", """"],
            ""InterstitialAdId"": ""inter"", ""FullscreenVideoAdId"": ""full"", ""BannerAdId"": ""banner"", ""SplashAdId"": ""splash"" },
        ""AndroidAnalytics"": { ""vender"": ""Umeng"", ""appId"": ""umeng-key"", ""channel"": ""test"" } } }";

    public static readonly string LoaderAsset = Path.Combine(AppContext.BaseDirectory, "Resources", "FancyMobLoader.json");

    [ModuleInitializer]
    internal static void UseFreshPrefs()
    {
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(prefs);
    }

    /// <summary>A new launch: the last one's callbacks land, then the plug-in's static state starts over.</summary>
    public static void Reset(string settings = Settings)
    {
        RunFrames(() => false, 0.2);
        foreach (var type in new[] { typeof(FancyAds), typeof(FancyAnalytics), typeof(AdsEvents), typeof(UnityThreadDispatcher) })
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }
        FancyAds.autoLoad = true;
        FancyAds.activeOnServer = true;
        Directory.CreateDirectory(Path.GetDirectoryName(LoaderAsset));
        File.WriteAllText(LoaderAsset, settings);
        _ = FancyMobBehaviour.Instance;
    }

    public static void Launch(string settings = Settings)
    {
        Reset(settings);
        bool inited = false;
        FancyMobBehaviour.Instance.InitAll(() => inited = true);
        Assert.True(RunFrames(() => inited));
    }

    /// <summary>Runs frames until the condition holds or the time is up; says whether it holds.</summary>
    public static bool RunFrames(Func<bool> until, double seconds = 5)
    {
        for (var end = DateTime.UtcNow.AddSeconds(seconds); !until() && DateTime.UtcNow < end; Thread.Sleep(5))
        {
            FrameLoop.RunFrame();
        }
        return until();
    }

    /// <summary>What Debug.Log and Debug.LogError print while the action runs.</summary>
    public static string Log(Action action)
    {
        TextWriter output = Console.Out, error = Console.Error;
        var log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(log));
        Console.SetError(Console.Out);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return log.ToString();
    }
}
