// Stand-in for the AppsFlyer SDK (global AppsFlyer class): takes the settings and logs the tracked events.
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void setGCMProjectNumber(string projectNumber)
    {
    }

    public static void trackEvent(string eventName, string eventValue)
    {
        Debug.Log("AppsFlyer event: " + eventName + " = " + eventValue);
    }
}
