// Stand-in for Google's analytics plug-in (not rebuilt): prints each event it is asked to send.
using System;
using UnityEngine;

public class EventHitBuilder
{
    string category, action;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public override string ToString() { return category + " / " + action; }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogEvent(EventHitBuilder builder) { Console.WriteLine("[analytics] event " + builder); }
}
