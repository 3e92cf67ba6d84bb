// Stand-in for Unity Ads 2.x (UnityEngine.Advertisements), written from the game's callers: no ad is ever ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Host/test hook: when true an ad is "ready" and Show reports it watched to the end (Finished).
        public static bool testReady;

        public static bool IsReady() => testReady;

        public static void Show(ShowOptions showOptions) { Show(null, showOptions); }

        // Calls back at once: Finished if testReady, else Failed.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            // Ignores placementId; Unity Ads readiness is per placement.
            showOptions?.resultCallback?.Invoke(testReady ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
