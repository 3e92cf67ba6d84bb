// Stand-in for Unity's UnityEngine.Gradient, written from the game's callers.
namespace UnityEngine
{
    public class Gradient
    {
        // Unity's default gradient (opaque white from 0 to 1); no scene here authors keys.
        public Color Evaluate(float time)
        {
            return Color.white;
        }
    }
}
