using Fancy.Mob.Internal.Ads;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Fancy.Mob.Internal
{
    public class FancyMobBehaviour : MonoBehaviour{
        internal static FancyMobBehaviour Instance {
            get {
                if( s_instance == null){
                    var newInstance = new GameObject("FancyMob");
                    s_instance = newInstance.AddComponent<FancyMobBehaviour>();
                    DontDestroyOnLoad(newInstance);
                }

                return s_instance;
            }
        }

        private static FancyMobBehaviour s_instance;

        internal static void InvokeAfter (Action action, WaitForSeconds wait) {
            s_instance.StartCoroutine(s_instance.InvokeAfterCoroutine(action, wait));
        }

        private System.Collections.IEnumerator InvokeAfterCoroutine (Action action, WaitForSeconds wait) {
            yield return wait;
            action();
        }

        private FancySettings LoadSettings(){
            var loader = Resources.Load<FancyMobLoader>(FancyMobLoader.DEFAULT_ASSET_NAME);
            if (loader == null) {
                throw new Exception("Resources 加载 FancySettingsLoader 失败！");
            }

            var settings = loader.GetSettings();
            if (settings == null) {
                throw new Exception("FancySettings is null!");
            }

            return settings;
        }

        private void Awake () {
            if (transform != transform.root) {
                throw new Exception("FancyMob 的预设体必须在根节点层。");
            }
            Debug.Log("[FancyMob] Initializing FancyMob v2.6 on GameObject " + gameObject.name);
        }

        internal void InitAll(Action onInitComplete){
            var settings = LoadSettings();

            // init
            InitFancyAnalytics(settings);
            InitFancyAds(settings, onInitComplete);
        }

        internal void InitAdsOnly (Action onInitComplete) {
            var settings = LoadSettings();
            InitFancyAds(settings, onInitComplete);
        }

        internal void InitAnalyticsOnly(Action onInitComplete){
            var settings = LoadSettings();
            InitFancyAnalytics(settings);

            if(onInitComplete != null){
                onInitComplete();
            }
        }

        private void InitFancyAds(FancySettings settings, Action onComplete){
            if (FancyAds.IsInited()) {
                if (onComplete != null) {
                    onComplete();
                }
                return;
            }

#if UNITY_ANDROID
            FancyAds.Init(settings.AndroidAdSlots, onComplete);
#elif UNITY_IOS
            FancyAds.Init(settings.iOSAdSlots, onComplete);
#endif
        }

        private void InitFancyAnalytics(FancySettings settings){
            if (FancyAnalytics.IsInited()) {
                return;
            }

#if UNITY_ANDROID
            FancyAnalytics.Init(settings.AndroidAnalytics);
            FancyAnalytics.OnAppStarted();
#elif UNITY_IOS
            FancyAnalytics.Init(settings.iOSAnalytics);
            FancyAnalytics.OnAppStarted();
#endif
        }
    }
}
