// Stand-in for the Google Analytics plugin for Unity: each hit is printed, none is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title) { print("[analytics] screen " + title); }
    public void LogEvent(EventHitBuilder builder) { print("[analytics] event " + builder.category + ": " + builder.action); }
}

public class EventHitBuilder
{
    internal string category, action;
    public EventHitBuilder SetEventCategory(string category) { this.category = category; return this; }
    public EventHitBuilder SetEventAction(string action) { this.action = action; return this; }
}
