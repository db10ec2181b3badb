// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics, beside the game's own
// GAEnums.cs): logs each event.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => UnityEngine.Debug.Log("GA design: " + eventName);
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01) =>
            UnityEngine.Debug.Log("GA progression: " + status + " " + progression01);
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score) =>
            UnityEngine.Debug.Log("GA progression: " + status + " " + progression01 + " score " + score);
    }
}
