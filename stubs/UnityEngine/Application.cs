// Stand-in for Unity's UnityEngine.Application (written from the game's callers, not Unity's code).
namespace UnityEngine
{
    public enum LogType { Error, Log }

    public static class Application
    {
        // Same as SceneManager.LoadScene: inside a frame the load happens at the end of that frame, outside at once.
        public static void LoadLevel(string name) { Runtime.LoadScene(name); }

        public static string loadedLevelName { get { return Runtime.sceneName; } }

        // The host may set it (the player's device language); English by default.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // The last page opened (the store page the player was sent to); tests may read it.
        public static string openedURL;

        public static void OpenURL(string url) { openedURL = url; }

        // Sends OnApplicationQuit to the scripts and records the call (the host may end); the process goes on.
        public static void Quit() { quitCalled = true; Runtime.CallEveryScript("OnApplicationQuit", null); }

        public static bool quitCalled { get; private set; }

        // Raised for every Debug.Log/LogError and print, whether or not they are printed.
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void Log(string message, LogType type) { if (logMessageReceived != null) logMessageReceived(message, "", type); }

        internal static void Reset() { systemLanguage = SystemLanguage.English; openedURL = null; quitCalled = false; logMessageReceived = null; }
    }
}
