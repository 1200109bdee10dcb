// Stand-in for the TouTiao ad SDK (an ad service, not rebuilt): it serves no real ads. It keeps
// which ad ids are loaded and reports a load a moment later from a thread of its own, as the native
// SDK calls back off Unity's thread; on show it reports what a viewer would cause, and it logs what
// it shows. Showing an id that is not loaded reports a failure to show; with no app id, loads fail.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace TouTiao
{
    public enum AdType
    {
        RewardedVideo,
        Interstitial,
        FullscreenVideo,
        Banner,
        Splash,
    }

    /// <summary>What the SDK reports, always from a thread of its own.</summary>
    public interface IAdListener
    {
        void OnAdLoaded(AdType type, string adId);
        void OnAdFailedToLoad(AdType type, string adId, string error);
        void OnAdShown(AdType type, string adId);
        void OnAdRewarded(string adId);
        /// <summary>For the splash: it has finished.</summary>
        void OnAdClosed(AdType type, string adId);
        void OnAdFailedToShow(AdType type, string adId, string error);
    }

    public sealed class AdNative
    {
        const int CALLBACK_DELAY_MS = 50;

        readonly string _appId;
        readonly IAdListener _listener;
        readonly HashSet<string> _loaded = new HashSet<string>();

        public AdNative(string appId, IAdListener listener)
        {
            _appId = appId;
            _listener = listener;
            Debug.Log($"[TouTiao] Started with app id {appId}");
        }

        public void LoadAd(AdType type, string adId)
        {
            Later(() =>
            {
                if (string.IsNullOrEmpty(_appId))
                {
                    _listener.OnAdFailedToLoad(type, adId, "no app id");
                    return;
                }
                lock (_loaded)
                {
                    _loaded.Add(type + "/" + adId);
                }
                _listener.OnAdLoaded(type, adId);
            });
        }

        /// <summary>Rewarded video, interstitial and fullscreen video: each load serves one show.</summary>
        public void ShowAd(AdType type, string adId)
        {
            bool loaded;
            lock (_loaded)
            {
                loaded = _loaded.Remove(type + "/" + adId);
            }
            if (!loaded)
            {
                Later(() => _listener.OnAdFailedToShow(type, adId, $"{type} {adId} is not loaded"));
                return;
            }
            Debug.Log($"[TouTiao] Showing {type} {adId}");
            Later(() =>
            {
                if (type != AdType.FullscreenVideo)
                {
                    _listener.OnAdShown(type, adId);
                }
                if (type == AdType.RewardedVideo)
                {
                    _listener.OnAdRewarded(adId);
                }
                _listener.OnAdClosed(type, adId);
            });
        }

        public void ShowBanner(string adId, bool atTop)
        {
            Debug.Log($"[TouTiao] Showing banner {adId} at the {(atTop ? "top" : "bottom")}");
            Later(() => _listener.OnAdShown(AdType.Banner, adId));
        }

        public void RemoveBanner()
        {
            Debug.Log("[TouTiao] Removing the banner");
        }

        public void ShowSplash(string adId)
        {
            Debug.Log($"[TouTiao] Showing splash {adId}");
            Later(() => _listener.OnAdClosed(AdType.Splash, adId));
        }

        static void Later(Action report)
        {
            Task.Delay(CALLBACK_DELAY_MS).ContinueWith(_ => report());
        }
    }
}
