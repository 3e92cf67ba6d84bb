// Stand-in for Unity's UnityEngine.Random, written from the game's callers.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // Host/test hook: make the sequence repeatable.
        public static void Reset(int seed) { rng = new System.Random(seed); }

        // Integer range: min inclusive, max EXCLUSIVE (callers use it as an array index).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return min + rng.Next(max - min);
            return min - rng.Next(min - max); // Unity: in (max, min]
        }

        // Float range: both ends inclusive.
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
