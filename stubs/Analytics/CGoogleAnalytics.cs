// Stand-in for the "Google Analytics for Apps" Unity plugin (CGoogleAnalytics, GoogleAnalyticsForApps), written from the game's callers (not the vendor's code).
using System.Collections.Generic;
using UnityEngine;

/// <summary>The scene component; its analytics object records the events instead of sending them.</summary>
public class CGoogleAnalytics : MonoBehaviour
{
    readonly GoogleAnalyticsForApps tracker = new GoogleAnalyticsForApps();

    public GoogleAnalyticsForApps analytics => tracker;
}

public class GoogleAnalyticsForApps
{
    /// <summary>One event hit as it would be sent.</summary>
    public class TrackedEvent
    {
        public string Category, Action, Label;
        public int Value;
        public override string ToString() => Category + "/" + Action + "/" + Label + "/" + Value;
    }

    /// <summary>Every TrackEvent call, in order.</summary>
    public readonly List<TrackedEvent> Events = new List<TrackedEvent>();

    public void TrackEvent(string category, string action, string label, int value)
    {
        Events.Add(new TrackedEvent { Category = category, Action = action, Label = label, Value = value });
    }
}
