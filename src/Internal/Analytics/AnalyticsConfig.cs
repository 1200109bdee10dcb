/*
 * Serializable analytics settings, one per platform in FancySettings; FancyAnalytics.Init skips
 * everything when vender is None, otherwise the implementation reads appId and channel.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Fancy.Mob.Internal.Analytics{
    /**
     * 统计的参数。
     */

    [Serializable]
    public class AnalyticsConfig{
        [Tooltip("SDK 的厂商类型")]
        public AnalyticsVendor vender;
        [Tooltip("统计 SDK 的 app id")]
        public string appId;
        [Tooltip("统计 SDK 的渠道参数")]
        public string channel;
        [Tooltip("统计 SDK 的 app name（用 DataRangers 时必填，其他不必填）")]
        public string appName;
    }
}
