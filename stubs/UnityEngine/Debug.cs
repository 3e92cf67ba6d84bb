// Stand-in for Unity's UnityEngine.Debug (written from the game's callers, not Unity's code).
// Quiet unless the environment variable UNITY_LOG=1 is set; then messages go to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        internal static bool LogEnabled { get { return Environment.GetEnvironmentVariable("UNITY_LOG") == "1"; } }

        private static void Write(string kind, object message)
        {
            Application.Log(message == null ? "Null" : message.ToString(), kind == "" ? LogType.Log : LogType.Error);
            if (!LogEnabled) return;
            Console.WriteLine(kind + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("[error] ", message); }

        /// <summary>
        /// These draw nothing here; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
