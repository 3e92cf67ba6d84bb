// Stand-in for the "Google Analytics for Apps" Unity plugin (CGoogleAnalytics, GoogleAnalyticsForApps), written from the game's callers (not the vendor's code).
using UnityEngine;

/// <summary>The scene component; its analytics object sends nothing.</summary>
public class CGoogleAnalytics : MonoBehaviour
{
    readonly GoogleAnalyticsForApps tracker = new GoogleAnalyticsForApps();

    public GoogleAnalyticsForApps analytics => tracker;
}

public class GoogleAnalyticsForApps
{
    public void TrackEvent(string category, string action, string label, int value) { }
}
