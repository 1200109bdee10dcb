// Stand-in for the Umeng analytics SDK (an analytics service these machines can't reach): it sends
// nothing; it logs each call it receives with its values.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log($"[Umeng] Start with app key {appKey}, channel {channelId}");
        }

        public static void Event(string eventId, string label)
        {
            Debug.Log($"[Umeng] Event {eventId}: {label}");
        }
    }

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Debug.Log($"[Umeng] Start level {level}");
        }

        public static void FinishLevel(string level)
        {
            Debug.Log($"[Umeng] Finish level {level}");
        }

        public static void FailLevel(string level)
        {
            Debug.Log($"[Umeng] Fail level {level}");
        }
    }
}
