using Fancy.Mob.Internal.Analytics;
using System;
using UnityEngine;

namespace Fancy.Mob{
    /**
     * 统计功能的具体实现。
     */
    internal static class FancyAnalytics{
        private const string PREFS_LAUNCH_COUNT = "FancyMob_AppLaunchCount";

        private static bool s_inited;
        private static IAnalytics s_implementation = null;

        /**
         * 统计是否初始化完成。
         */
        public static bool IsInited(){
            return s_inited;
        }

        /**
         * 初始化统计。
         *
         * @param config 统计的配置。
         */
        public static void Init (AnalyticsConfig config) {
            if( config == null ){
                throw new Exception("AnyalyticsConfig is null!");
            }

            if( config.vender == AnalyticsVendor.None){
                return;
            }

            CreateImplementation();

            s_implementation.Init(config);
            s_inited = true;
        }

        /**
         * 统计是否启用。
         */
        public static bool IsEnabled () {
            return s_implementation != null;
        }

        /**
         * 游戏关卡开始。
         *
         * @param level 游戏关卡标识。
         */
        public static void OnGameStarted (string level) {
            s_implementation.StartLevel(level);
        }

        /**
         * 游戏关卡完成。
         *
         * @param level 游戏关卡标识。
         */
        public static void OnGameFinished(string level){
            s_implementation.FinishLevel(level);
        }

        /**
         * 游戏关卡失败。
         *
         * @param level 游戏关卡标识。
         * @param failCause 失败原因。
         */
        public static void OnGameFailed(string level, string failCause){
            s_implementation.FailLevel(level, failCause);
        }

        /**
         * 统计自定义事件。
         *
         * @param eventId 自然事件ID。
         * @param info 自定义属性，将在后台报表中展示为维度。
         */
        public static void TrackCustomEvent(string eventId, string info){
            s_implementation.CustomEvent(eventId, info);
        }

        internal static void OnAppStarted () {
            var launchCount = PlayerPrefs.GetInt(PREFS_LAUNCH_COUNT, 0) + 1;
            PlayerPrefs.SetInt(PREFS_LAUNCH_COUNT, launchCount);
            PlayerPrefs.Save();
        }

        internal static int GetAppLaunchCount () {
            return PlayerPrefs.GetInt(PREFS_LAUNCH_COUNT, 0);
        }

        private static void CreateImplementation(){
#if UNITY_ANDROID
            s_implementation = new AnalyticsUmeng();
#elif UNITY_IOS
            s_implementation = new AnalyticsUmeng();
#endif
        }
    }
}
