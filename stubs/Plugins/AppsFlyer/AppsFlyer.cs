// Stand-in for the AppsFlyer SDK (global AppsFlyer class): keeps the settings and records and logs the tracked events.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    private static readonly List<KeyValuePair<string, string>> _events = new List<KeyValuePair<string, string>>();

    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }
    public static string GcmProjectNumber { get; private set; }

    // The events tracked so far, oldest first.
    public static IList<KeyValuePair<string, string>> Events
    {
        get { lock (_events) return _events.ToArray(); }
    }

    public static void setAppsFlyerKey(string key)
    {
        DevKey = key;
    }

    public static void setAppID(string appId)
    {
        AppId = appId;
    }

    public static void setGCMProjectNumber(string projectNumber)
    {
        GcmProjectNumber = projectNumber;
    }

    public static void trackEvent(string eventName, string eventValue)
    {
        lock (_events)
            _events.Add(new KeyValuePair<string, string>(eventName, eventValue));
        Debug.Log("AppsFlyer event: " + eventName + " = " + eventValue);
    }
}
