// Stand-in for the Firebase SDK's FirebaseAnalytics (the SDK is not available here): writes a log line.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("FirebaseAnalytics.SetAnalyticsCollectionEnabled " + enabled);
        }

        public static void LogEvent(string name)
        {
            Debug.Log("FirebaseAnalytics.LogEvent " + name);
        }
    }
}
