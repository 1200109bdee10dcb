/*
 * Forwards analytics calls to the Umeng SDK. Init starts it with the config's appId as app key and
 * channel as channel id. Each level and custom event call then goes straight to the matching
 * Umeng.GA or Umeng.Analytics call, with no state kept here.
 */
namespace Fancy.Mob.Internal.Analytics{
    /**
     * 使用 Umeng 进行统计。
     */
    public sealed class AnalyticsUmeng : IAnalytics{
        public void Init(AnalyticsConfig config){
            Umeng.Analytics.StartWithAppKeyAndChannelId(config.appId, config.channel);
        }

        // https://developer.umeng.com/docs/66632/detail/148268#h1-u6E38u620Fu5173u5361
        public void StartLevel (string level) {
            Umeng.GA.StartLevel(level);
        }

        // https://developer.umeng.com/docs/66632/detail/148268#h1-u6E38u620Fu5931u8D25-2
        public void FailLevel (string level, string failCause) {
            Umeng.GA.FailLevel(level);
        }

        // https://developer.umeng.com/docs/66632/detail/148268#h1-u6E38u620Fu5B8Cu6210-3
        public void FinishLevel (string level) {
            Umeng.GA.FinishLevel(level);
        }

        // https://developer.umeng.com/docs/66632/detail/148268#h1-u4E8Bu4EF6u7EDFu8BA1-u901Au8FC7u81EAu5B9Au4E49u4E8Bu4EF6u7EDFu8BA1u7684u4E8Bu4EF6u7EDFu8BA1u91CFu5316-4
        public void CustomEvent(string eventId, string info){
            Umeng.Analytics.Event(eventId, info);
        }
    }
}
