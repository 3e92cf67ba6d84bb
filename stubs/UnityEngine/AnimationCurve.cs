// Stand-in for Unity's UnityEngine.AnimationCurve, written from the game's callers.
namespace UnityEngine
{
    public class AnimationCurve
    {
        // A flat curve at 1. The only caller, the slot machine (ySpeed = 12 * curve.Evaluate(t)), had its curve set
        // in the scene; a blank one keeps the reel turning, where Unity's empty curve (0) would stop it for good.
        public float Evaluate(float time)
        {
            return 1f;
        }
    }
}
