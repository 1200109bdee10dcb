/*
 * Wraps the native ad SDK in one object per ad id for rewarded video, interstitial, fullscreen
 * video, banner and splash ads. Each object adds its handlers to the static AdsEvents events when
 * it is constructed and removes them in Destroy. Because every instance hears every event, all
 * handlers except the splash ones first compare the event's ad id with their own. The loadable
 * kinds track a _loaded flag that the loaded event sets; when FancyAds.autoLoad is on, they reload
 * after completion, expiry or a load failure, retrying after 3 seconds while the network is
 * unreachable. Completion callbacks are cleared after firing, so they must be assigned again
 * before each Show.
 */
using System;
using UnityEngine;

namespace Fancy.Mob.Internal.Ads
{
    /// <summary>
    /// One rewarded video slot for a single ad id. OnCompleted receives true only from the reward
    /// event; a close or a failure to play reports false.
    /// </summary>
    public class RewardedVideoAd
    {
        public Action OnAdFailed;
        public Action OnAdLoaded;
        /// <summary>
        /// One-shot: Complete invokes it and then sets it to null.
        /// </summary>
        public Action<bool> OnCompleted;

        INativeAds _nativeAds;
        string _adId;
        bool _loaded;

        /// <summary>
        /// LoadAd is stored once as a delegate, so each retry hands the same Action to
        /// FancyMobBehaviour.InvokeAfter instead of creating a new one.
        /// </summary>
        Action _loadingAction;
        /// <summary>
        /// One 3-second wait object, shared by every retry of this ad.
        /// </summary>
        WaitForSeconds _retryWait;

        /// <summary>
        /// The log strings are built once in CacheLogs, so event handlers do not format strings
        /// each time they run.
        /// </summary>
        string _loadingLog;
        string _loadedLog;
        string _showLog;
        string _getRewardLog;
        string _closeLog;
        string _expireLog;
        string _failToLoadLog;
        string _failToPlayLog;

        public RewardedVideoAd(INativeAds nativeAds, string adId)
        {
            Debug.Log($"[FancyAds] Creating a rewarded video for ad id {adId}");

            _nativeAds = nativeAds;
            _adId = adId;
            _loaded = false;

            _loadingAction = LoadAd;
            _retryWait = new WaitForSeconds(3);

            CacheLogs();
            // Handlers are registered before the optional first load, so they are already in place
            // when the SDK reports back.
            RegisterEvents();

            if (FancyAds.autoLoad)
            {
                LoadAd();
            }
        }

        /// <summary>
        /// Removing the handlers stops the static events from keeping this object alive. A retry
        /// already queued through InvokeAfter still calls LoadAd, but with _nativeAds null it only
        /// logs. Show must not be called after Destroy, because it dereferences _nativeAds
        /// directly.
        /// </summary>
        public void Destroy()
        {
            Debug.Log($"[FancyAds] Destroying rewarded video for ad id {_adId}");

            UnregisterEvents();
            OnAdLoaded = null;
            OnAdFailed = null;
            OnCompleted = null;
            _nativeAds = null;
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// Show does not check _loaded itself. Clearing the flag here keeps IsLoaded false until a
        /// later loaded event arrives.
        /// </summary>
        public void Show()
        {
            Debug.Log(_showLog);
            _nativeAds.ShowRewardedVideoAd(_adId);
            _loaded = false;
        }

        private void CacheLogs()
        {
            _loadingLog = $"[FancyAds] Loading rewarded video for ad id {_adId}";
            _loadedLog = $"[FancyAds] Rewarded video ad for ad id {_adId} loaded";
            _showLog = $"[FancyAds] Showing rewarded video for ad id {_adId}";
            _getRewardLog = $"[FancyAds] Rewarded video ad for ad id {_adId} did get reward";
            _closeLog = $"[FancyAds] Rewarded video for ad id {_adId} closed";
            _expireLog = $"[FancyAds] Rewarded video for ad id {_adId} expired";
            _failToLoadLog = $"[FancyAds] Rewarded video for ad id {_adId} failed to load";
            _failToPlayLog = $"[FancyAds] Rewarded video for ad id {_adId} failed to play";
        }

        private void LoadAd()
        {
            Debug.Log(_loadingLog);
            // Cleared before the request, so IsLoaded reads false while a load is pending.
            _loaded = false;
            _nativeAds?.LoadRewardedVideoAd(_adId);
        }

        /// <summary>
        /// If the SDK raises the reward event and then the close event, the first call fires
        /// OnCompleted(true) and clears it, so the close does not fire it again. When autoLoad is
        /// on, however, each call still starts a load.
        /// </summary>
        private void Complete(bool success)
        {
            if (OnCompleted != null)
            {
                OnCompleted(success);
            }
            OnCompleted = null;

            if (FancyAds.autoLoad)
            {
                LoadAd();
            }
            else
            {
                _loaded = false;
            }
        }

        private void RegisterEvents()
        {
            AdsEvents.OnRewardedVideoLoadedEvent += OnRewardedVideoLoaded;
            AdsEvents.OnRewardedVideoGotRewardEvent += OnRewardedVideoDidGetReward;
            AdsEvents.OnRewardedVideoClosedEvent += OnRewardedVideoClosed;
            AdsEvents.OnRewardedVideoFailedToLoadEvent += OnRewardedVideoFailedToLoad;
            AdsEvents.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlay;
            AdsEvents.OnRewardedVideoExpiredEvent += OnRewardedVideoExpired;
        }

        private void UnregisterEvents()
        {
            AdsEvents.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
            AdsEvents.OnRewardedVideoGotRewardEvent -= OnRewardedVideoDidGetReward;
            AdsEvents.OnRewardedVideoClosedEvent -= OnRewardedVideoClosed;
            AdsEvents.OnRewardedVideoFailedToLoadEvent -= OnRewardedVideoFailedToLoad;
            AdsEvents.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlay;
            AdsEvents.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpired;
        }

        private void OnRewardedVideoLoaded(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_loadedLog);
                _loaded = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded();
                }
            }
        }

        private void OnRewardedVideoDidGetReward(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_getRewardLog);
                Complete(true);
            }
        }

        private void OnRewardedVideoClosed(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_closeLog);
                Complete(false);
            }
        }

        /// <summary>
        /// An expired ad is no longer loaded; it is reloaded only with autoLoad on.
        /// </summary>
        private void OnRewardedVideoExpired(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_expireLog);
                _loaded = false;
                if (FancyAds.autoLoad)
                {
                    LoadAd();
                }
            }
        }

        /// <summary>
        /// With autoLoad on, a reachable network reloads at once; an unreachable one schedules a
        /// single retry 3 seconds later. For example, while offline, each failure schedules the
        /// next attempt, so one retry follows every 3 seconds for as long as the failures continue.
        /// OnAdFailed fires in every case, including when autoLoad is off.
        /// </summary>
        private void OnRewardedVideoFailedToLoad(string adId, string error)
        {
            if (_adId == adId)
            {
                Debug.Log(_failToLoadLog);
                Debug.Log(error);

                if (FancyAds.autoLoad)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        Debug.Log("Network is not available, waiting 3 seconds before loading again...");
                        FancyMobBehaviour.InvokeAfter(_loadingAction, _retryWait);
                    }
                    else
                    {
                        LoadAd();
                    }
                }

                if (OnAdFailed != null)
                {
                    OnAdFailed();
                }
            }
        }

        /// <summary>
        /// Treated as a completion without reward: OnCompleted(false) fires, then a reload starts
        /// if autoLoad is on.
        /// </summary>
        private void OnRewardedVideoFailedToPlay(string adId, string error)
        {
            if (_adId == adId)
            {
                Debug.Log(_failToPlayLog);
                Debug.Log(error);
                Complete(false);
            }
        }
    }


    /// <summary>
    /// One interstitial slot for a single ad id. Unlike the rewarded video, Show passes no id to
    /// the SDK and leaves _loaded as it is; the flag is cleared only by LoadAd, expiry or Complete.
    /// </summary>
    public class InterstitialAd
    {
        public Action OnAdLoaded;
        public Action OnCompleted;
        public Action OnAdClicked;
        public Action OnAdFailed;

        INativeAds _nativeAds;
        string _adId;
        bool _loaded;

        /// <summary>
        /// Set to false by Show and to true by the shown event; ShowTimeoutCheck reads it 5 seconds
        /// after Show.
        /// </summary>
        bool _shown;

        Action _loadingAction;
        WaitForSeconds _retryWait;

        Action _timeoutCheckAction;
        /// <summary>
        /// Read-only and created with the object, unlike _retryWait, which the constructor assigns.
        /// </summary>
        readonly WaitForSeconds _timeoutWait = new WaitForSeconds(5);

        string _loadingLog;
        string _loadedLog;
        string _showLog;
        string _isShownLog;
        string _clickLog;
        string _closeLog;
        string _expireLog;
        string _failLog;

        public InterstitialAd(INativeAds nativeAds, string adId)
        {
            Debug.Log($"[FancyAds] Creating an interstitial for ad id {adId}");

            _nativeAds = nativeAds;
            _adId = adId;
            _loaded = false;

            _loadingAction = LoadAd;
            _retryWait = new WaitForSeconds(3);

            _timeoutCheckAction = ShowTimeoutCheck;

            CacheLogs();
            RegisterEvents();

            if (FancyAds.autoLoad)
            {
                LoadAd();
            }
        }

        public void Destroy()
        {
            Debug.Log($"[FancyAds] Destroying interstitial for ad id {_adId}");

            UnregisterEvents();
            OnAdLoaded = null;
            OnAdClicked = null;
            OnAdFailed = null;
            OnCompleted = null;
            _nativeAds = null;
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// Five seconds after the call, ShowTimeoutCheck runs. If no shown event for this id has
        /// arrived by then, the ad is completed anyway, so the caller's OnCompleted still fires.
        /// For example, a shown event at 2 seconds makes the check do nothing, and the later close
        /// event completes the ad.
        /// </summary>
        public void Show()
        {
            Debug.Log(_showLog);
            _shown = false;
            _nativeAds.ShowInterstitialAd();

            FancyMobBehaviour.InvokeAfter(_timeoutCheckAction, _timeoutWait);
        }

        private void ShowTimeoutCheck()
        {
            if (!_shown)
            {
                Debug.Log("Intersitial show timeout. Force to complete the Interstitial.");
                Complete();
            }
        }

        private void CacheLogs()
        {
            _loadingLog = $"[FancyAds] Loading interstitial for ad id {_adId}";
            _loadedLog = $"[FancyAds] Interstitial ad for ad id {_adId} loaded";
            _showLog = $"[FancyAds] Showing interstitial for ad id {_adId}";
            _isShownLog = $"[FancyAds] Interstitial for ad id {_adId} displayed";
            _clickLog = $"[FancyAds] Interstitial ad for ad id {_adId} clicked";
            _closeLog = $"[FancyAds] Interstitial for ad id {_adId} closed";
            _expireLog = $"[FancyAds] Interstitial for ad id {_adId} expired";
            _failLog = $"[FancyAds] Interstitial for ad id {_adId} failed to load";
        }

        private void LoadAd()
        {
            Debug.Log(_loadingLog);
            _loaded = false;
            _nativeAds?.LoadInterstitialAd(_adId);
        }

        /// <summary>
        /// A timeout completion followed by a late close event fires OnCompleted only once, because
        /// it is cleared here. With autoLoad on, though, each of the two calls starts a load.
        /// </summary>
        private void Complete()
        {
            if (OnCompleted != null)
            {
                OnCompleted();
            }
            OnCompleted = null;

            if (FancyAds.autoLoad)
            {
                LoadAd();
            }
            else
            {
                _loaded = false;
            }
        }

        private void RegisterEvents()
        {
            AdsEvents.OnInterstitialLoadedEvent += OnInterstitialLoaded;
            AdsEvents.OnInterstitialShownEvent += OnInterstitialShown;
            AdsEvents.OnInterstitialClickedEvent += OnInterstitialClicked;
            AdsEvents.OnInterstitialClosedEvent += OnInterstitialClosed;
            AdsEvents.OnInterstitialExpiredEvent += OnInterstitialExpired;
            AdsEvents.OnInterstitialFailedEvent += OnInterstitialFailed;
        }

        private void UnregisterEvents()
        {
            AdsEvents.OnInterstitialLoadedEvent -= OnInterstitialLoaded;
            AdsEvents.OnInterstitialShownEvent -= OnInterstitialShown;
            AdsEvents.OnInterstitialClickedEvent -= OnInterstitialClicked;
            AdsEvents.OnInterstitialClosedEvent -= OnInterstitialClosed;
            AdsEvents.OnInterstitialExpiredEvent -= OnInterstitialExpired;
            AdsEvents.OnInterstitialFailedEvent -= OnInterstitialFailed;
        }

        private void OnInterstitialLoaded(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_loadedLog);
                _loaded = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded();
                }
            }
        }

        private void OnInterstitialShown(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_isShownLog);
                _shown = true;
            }
        }

        /// <summary>
        /// OnAdClicked is not cleared, so it fires on every click until it is replaced or Destroy
        /// runs.
        /// </summary>
        private void OnInterstitialClicked(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_clickLog);
                if (OnAdClicked != null)
                {
                    OnAdClicked();
                }
            }
        }

        private void OnInterstitialClosed(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_closeLog);
                Complete();
            }
        }

        private void OnInterstitialExpired(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_expireLog);
                _loaded = false;
                if (FancyAds.autoLoad)
                {
                    LoadAd();
                }
            }
        }

        /// <summary>
        /// Uses the same retry rule as the rewarded video: an immediate reload when the network is
        /// reachable, otherwise one retry after 3 seconds, and OnAdFailed fires either way.
        /// </summary>
        private void OnInterstitialFailed(string adId, string error)
        {
            if (_adId == adId)
            {
                Debug.Log(_failLog);
                Debug.Log(error);

                if (FancyAds.autoLoad)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        Debug.Log("Network is not available, waiting 3 seconds before loading again...");
                        FancyMobBehaviour.InvokeAfter(_loadingAction, _retryWait);
                    }
                    else
                    {
                        LoadAd();
                    }
                }

                if (OnAdFailed != null)
                {
                    OnAdFailed();
                }
            }
        }
    }


    /// <summary>
    /// One fullscreen video slot. Show passes no id to the SDK and does not clear _loaded, so
    /// IsLoaded stays true until a close, an expiry, a play failure or a new load.
    /// </summary>
    public class FullscreenVideoAd
    {
        public Action OnAdLoaded;
        public Action OnCompleted;
        public Action OnAdFailed;

        INativeAds _nativeAds;
        string _adId;
        bool _loaded;

        Action _loadingAction;
        WaitForSeconds _retryWait;

        string _loadingLog;
        string _loadedLog;
        string _showLog;
        string _closeLog;
        string _expireLog;
        string _failToLoadLog;
        string _failToPlayLog;

        public FullscreenVideoAd(INativeAds nativeAds, string adId)
        {
            Debug.Log($"[FancyAds] Creating a fullscreen video for ad id {adId}");

            _nativeAds = nativeAds;
            _adId = adId;
            _loaded = false;

            _loadingAction = LoadAd;
            _retryWait = new WaitForSeconds(3);

            CacheLogs();
            RegisterEvents();

            if (FancyAds.autoLoad)
            {
                LoadAd();
            }
        }

        public void Destroy()
        {
            Debug.Log($"[FancyAds] Destroying fullscreen video for ad id {_adId}");

            UnregisterEvents();
            OnAdLoaded = null;
            OnCompleted = null;
            OnAdFailed = null;
            _nativeAds = null;
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            Debug.Log(_showLog);
            _nativeAds.ShowFullscreenVideoAd();
        }

        private void CacheLogs()
        {
            _loadingLog = $"[FancyAds] Loading fullscreen video for ad id {_adId}";
            _loadedLog = $"[FancyAds] Fullscreen video ad for ad id {_adId} loaded";
            _showLog = $"[FancyAds] Showing fullscreen video for ad id {_adId}";
            _closeLog = $"[FancyAds] Fullscreen video for ad id {_adId} closed";
            _expireLog = $"[FancyAds] Fullscreen video for ad id {_adId} expired";
            _failToLoadLog = $"[FancyAds] Fullscreen video for ad id {_adId} failed to load";
            _failToPlayLog = $"[FancyAds] Fullscreen video for ad id {_adId} failed to play";
        }

        private void LoadAd()
        {
            Debug.Log(_loadingLog);
            _loaded = false;
            _nativeAds?.LoadFullscreenVideoAd(_adId);
        }

        /// <summary>
        /// _loaded is cleared before OnCompleted runs, so the callback already sees IsLoaded as
        /// false. With autoLoad on, a new load follows.
        /// </summary>
        private void Complete()
        {
            _loaded = false;
            if (OnCompleted != null)
            {
                OnCompleted();
            }
            OnCompleted = null;

            if (FancyAds.autoLoad)
            {
                LoadAd();
            }
            else
            {
                _loaded = false;
            }
        }

        private void RegisterEvents()
        {
            AdsEvents.OnFullscreenVideoLoadedEvent += OnFullscreenVideoLoaded;
            AdsEvents.OnFullscreenVideoClosedEvent += OnFullscreenVideoClosed;
            AdsEvents.OnFullscreenVideoExpiredEvent += OnFullscreenVideoExpired;
            AdsEvents.OnFullscreenVideoFailedToLoadEvent += OnFullscreenVideoFailedToLoad;
            AdsEvents.OnFullscreenVideoFailedToPlayEvent += OnFullscreenVideoFailedToPlay;
        }

        private void UnregisterEvents()
        {
            AdsEvents.OnFullscreenVideoLoadedEvent -= OnFullscreenVideoLoaded;
            AdsEvents.OnFullscreenVideoClosedEvent -= OnFullscreenVideoClosed;
            AdsEvents.OnFullscreenVideoExpiredEvent -= OnFullscreenVideoExpired;
            AdsEvents.OnFullscreenVideoFailedToLoadEvent -= OnFullscreenVideoFailedToLoad;
            AdsEvents.OnFullscreenVideoFailedToPlayEvent -= OnFullscreenVideoFailedToPlay;
        }

        private void OnFullscreenVideoLoaded(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_loadedLog);
                _loaded = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded();
                }
            }
        }

        private void OnFullscreenVideoClosed(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_closeLog);
                Complete();
            }
        }

        private void OnFullscreenVideoExpired(string adId)
        {
            if (_adId == adId)
            {
                Debug.Log(_expireLog);
                _loaded = false;
                if (FancyAds.autoLoad)
                {
                    LoadAd();
                }
            }
        }

        private void OnFullscreenVideoFailedToLoad(string adId, string error)
        {
            if (_adId == adId)
            {
                Debug.Log(_failToLoadLog);
                Debug.Log(error);

                if (FancyAds.autoLoad)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        Debug.Log("Network is not available, waiting 3 seconds before loading again...");
                        FancyMobBehaviour.InvokeAfter(_loadingAction, _retryWait);
                    }
                    else
                    {
                        LoadAd();
                    }
                }

                if (OnAdFailed != null)
                {
                    OnAdFailed();
                }
            }
        }

        /// <summary>
        /// A play failure ends the ad the same way a close does, with no separate failure callback.
        /// </summary>
        private void OnFullscreenVideoFailedToPlay(string adId, string error)
        {
            if (_adId == adId)
            {
                Debug.Log(_failToPlayLog);
                Debug.Log(error);
                Complete();
            }
        }
    }


    /// <summary>
    /// Banner slot with no load state: Show asks the SDK to display the banner at a position and
    /// Hide asks it to remove it. Only the shown, clicked and failed events are handled.
    /// </summary>
    public class BannerAd
    {
        public Action OnAdClicked;
        public Action OnAdFailed;
        public Action OnAdShown;

        INativeAds _nativeAds;
        string _adId;

        string _showLog;
        string _isShownLog;
        string _hideLog;
        string _clickLog;
        string _failLog;

        public BannerAd(INativeAds nativeAds, string adId)
        {
            Debug.Log($"[FancyAds] Creating a banner for ad id {adId}");

            _nativeAds = nativeAds;
            _adId = adId;

            CacheLogs();
            RegisterEvents();
        }

        public void Destroy()
        {
            Debug.Log($"[FancyAds] Destroying banner for ad id {_adId}");

            UnregisterEvents();
            OnAdClicked = null;
            OnAdFailed = null;
            OnAdShown = null;
            _nativeAds = null;
        }

        /// <summary>
        /// Every call goes straight to the SDK. OnAdShown must be assigned before the call, because
        /// the shown handler clears it after the first shown event.
        /// </summary>
        public void Show(BannerAdPosition position)
        {
            Debug.Log(_showLog);
            _nativeAds.DisplayBannerAd(_adId, position);
        }

        public void Hide()
        {
            Debug.Log(_hideLog);
            // This SDK call takes no ad id, unlike DisplayBannerAd.
            _nativeAds.RemoveBannerAd();
        }

        private void CacheLogs()
        {
            _showLog = $"[FancyAds] Showing banner for ad id {_adId}";
            _isShownLog = $"[FancyAds] Banner ad for ad id {_adId} displayed";
            _hideLog = $"[FancyAds] Hiding banner for ad id {_adId}";
            _clickLog = $"[FancyAds] Banner ad for ad id {_adId} did get clicked";
            _failLog = $"[FancyAds] Banner for ad id {_adId} failed to load";
        }

        private void RegisterEvents()
        {
            AdsEvents.OnBannerShownEvent += OnBannerShown;
            AdsEvents.OnBannerClickedEvent += OnBannerClicked;
            AdsEvents.OnBannerFailedEvent += OnBannerFailed;
        }

        private void UnregisterEvents()
        {
            AdsEvents.OnBannerShownEvent -= OnBannerShown;
            AdsEvents.OnBannerClickedEvent -= OnBannerClicked;
            AdsEvents.OnBannerFailedEvent -= OnBannerFailed;
        }

        /// <summary>
        /// OnAdShown is one-shot, whereas OnAdClicked and OnAdFailed persist until Destroy.
        /// </summary>
        private void OnBannerShown(string adId)
        {
            if (adId == _adId)
            {
                Debug.Log(_isShownLog);
                if (OnAdShown != null)
                {
                    OnAdShown();
                }
                OnAdShown = null;
            }
        }

        private void OnBannerClicked(string adId)
        {
            if (adId == _adId)
            {
                Debug.Log(_clickLog);

                if (OnAdClicked != null)
                {
                    OnAdClicked();
                }
            }
        }

        /// <summary>
        /// Nothing is retried here; the failure is only logged and reported through OnAdFailed,
        /// which stays assigned.
        /// </summary>
        private void OnBannerFailed(string adId, string error)
        {
            if (adId == _adId)
            {
                Debug.Log(_failLog);
                Debug.Log(error);

                if (OnAdFailed != null)
                {
                    OnAdFailed();
                }
            }
        }
    }


    /// <summary>
    /// Splash slot that can skip itself on the first launch. Its handlers do not check the ad id,
    /// so every live SplashAd reacts to any splash completion or failure.
    /// </summary>
    public class SplashAd
    {
        public Action onComplete;
        /// <summary>
        /// Runs after onComplete on both the success and failure paths; both are one-shot and
        /// cleared after they run.
        /// </summary>
        public Action cleanupAction;

        INativeAds _nativeAds;
        string _adId;
        bool _dontShowOnFirstLaunch;

        public SplashAd(INativeAds nativeAds, string adId, bool dontDisplayOnFirstLaunch)
        {
            Debug.Log($"[FancyAds] Creating a splash for ad id {adId}");

            _nativeAds = nativeAds;
            _adId = adId;
            _dontShowOnFirstLaunch = dontDisplayOnFirstLaunch;

            RegisterEvents();
        }

        public void Destroy()
        {
            Debug.Log($"[FancyAds] Destroying splash for ad id {_adId}");

            UnregisterEvents();
            onComplete = null;
            cleanupAction = null;
            _nativeAds = null;
        }

        public void Show()
        {
            // With the flag set and a launch count of 0 or 1, the SDK is never called and the
            // completion path runs at once, so the callbacks must be assigned before Show. For
            // example, a count of 2 shows the ad.
            if (_dontShowOnFirstLaunch && FancyAnalytics.GetAppLaunchCount() <= 1)
            {
                Debug.Log($"[FancyAds] Skipping splash for app first launch.");
                OnSplashCompleted();
                return;
            }

            Debug.Log($"[FancyAds] Showing splash for ad id {_adId}");
            _nativeAds.ShowSplashAd(_adId);
        }

        private void RegisterEvents()
        {
            AdsEvents.OnSplashCompletedEvent += OnSplashCompleted;
            AdsEvents.OnSplashFailedEvent += OnSplashFailed;
        }

        private void UnregisterEvents()
        {
            AdsEvents.OnSplashCompletedEvent -= OnSplashCompleted;
            AdsEvents.OnSplashFailedEvent -= OnSplashFailed;
        }

        /// <summary>
        /// Also called directly from Show when the splash is skipped. Each callback is invoked only
        /// if it is set and is cleared right after it runs.
        /// </summary>
        private void OnSplashCompleted()
        {
            Debug.Log($"[FancyAds] Splash for ad id {_adId} completed");
            if (onComplete != null)
            {
                onComplete();
                onComplete = null;
            }
            if (cleanupAction != null)
            {
                cleanupAction();
                cleanupAction = null;
            }
        }

        /// <summary>
        /// Failure takes the same path as completion, so callers get onComplete and cleanupAction
        /// whether the splash showed or failed.
        /// </summary>
        private void OnSplashFailed(string error)
        {
            Debug.Log($"[FancyAds] Splash for ad id {_adId} failed");
            Debug.Log(error);

            if (onComplete != null)
            {
                onComplete();
                onComplete = null;
            }
            if (cleanupAction != null)
            {
                cleanupAction();
                cleanupAction = null;
            }
        }
    }
}
