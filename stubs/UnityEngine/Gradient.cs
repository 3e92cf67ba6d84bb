// Stand-in for Unity's UnityEngine.Gradient (with its colour and alpha keys), written from the game's callers.
namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        // Unity's default gradient: opaque white from 0 to 1.
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        // Colour and alpha are each interpolated linearly between the keys around t (t clamped to [0, 1]).
        public Color Evaluate(float time)
        {
            float t = Mathf.Clamp01(time);
            Color c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                int i = Find(colorKeys.Length, k => colorKeys[k].time, t);
                if (i < 0) c = colorKeys[0].color;
                else if (i >= colorKeys.Length - 1) c = colorKeys[colorKeys.Length - 1].color;
                else
                {
                    var k0 = colorKeys[i]; var k1 = colorKeys[i + 1];
                    float span = k1.time - k0.time;
                    c = Color.Lerp(k0.color, k1.color, span > 0f ? (t - k0.time) / span : 1f);
                }
            }
            float a = 1f;
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                int i = Find(alphaKeys.Length, k => alphaKeys[k].time, t);
                if (i < 0) a = alphaKeys[0].alpha;
                else if (i >= alphaKeys.Length - 1) a = alphaKeys[alphaKeys.Length - 1].alpha;
                else
                {
                    var k0 = alphaKeys[i]; var k1 = alphaKeys[i + 1];
                    float span = k1.time - k0.time;
                    a = Mathf.Lerp(k0.alpha, k1.alpha, span > 0f ? (t - k0.time) / span : 1f);
                }
            }
            c.a = a;
            return c;
        }

        // Index of the last key at or before t (-1 if t is before the first key). Keys are sorted by time.
        private static int Find(int n, System.Func<int, float> timeOf, float t)
        {
            int found = -1;
            for (int k = 0; k < n; k++) if (timeOf(k) <= t) found = k;
            return found;
        }
    }
}
