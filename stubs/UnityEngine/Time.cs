// Stand-in for Unity's UnityEngine.Time (written from the game's callers, not Unity's code). Engine.Frame moves it.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Runtime.now; } }
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = 0.02f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
