using Fancy.Mob.Internal.Ads;
using Fancy.Mob.Internal.Analytics;
using UnityEngine;

namespace Fancy.Mob{

    /**
     * FancyMob 设置。
     *
     * - 在菜单 FancyMob -> Open Settings 打开设置面板进行设置。
     *
     * - 如果设置修改之后没有生效，需要选择文件 Assets/Resources/FancyMobLoader.asset 打开属性面板，
     * 点击 Update Settings 按钮后再次编译打包测试。
     */
    public class FancySettings : ScriptableObject{
        /// <summary>
        /// Only the current platform's pair is read at startup: Android fields in Android builds,
        /// iOS fields in iOS builds.
        /// </summary>
        [Header("Ads")]
        public AdSlots AndroidAdSlots;
        public AdSlots iOSAdSlots;

        [Header("Analytics")]
        public AnalyticsConfig AndroidAnalytics;
        public AnalyticsConfig iOSAnalytics;
    }
}
