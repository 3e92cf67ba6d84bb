// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe, written from the game's callers.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        // A curve with no keys evaluates to 1 (a flat curve). Unity's would give 0, but the only caller,
        // the slot machine (ySpeed = 12 * curve.Evaluate(t)), would then stop its reel forever; a scene
        // always set this curve in the inspector, so a blank placeholder keeps it turning instead.
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public int length => keys.Length;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        // Linear interpolation between the keys around t; before the first key / after the last, their values.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 1f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe k0 = keys[i], k1 = keys[i + 1];
                if (time <= k1.time)
                {
                    float span = k1.time - k0.time;
                    return span > 0f ? k0.value + (k1.value - k0.value) * (time - k0.time) / span : k1.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
