namespace Fancy.Mob.Internal.Analytics
{
    /// <summary>
    /// 为统计平台提供统一接口
    /// </summary>
    public interface IAnalytics
    {

        void Init(AnalyticsConfig config);

        /// <summary>
        /// A key level event is triggered with certain target, such as PVE, Rescue Operation, Boss Battle.
        /// </summary>
        void StartLevel(string level);

        /// <summary>
        /// Level names passed here should match the names given to StartLevel.
        /// </summary>
        void FinishLevel(string level);

        void FailLevel(string level, string failCause);

        /// <summary>
        /// Any custom event goes through here, keyed by eventId with one free-form info string.
        /// </summary>
        void CustomEvent(string eventId, string info);
    }
}
