// Stand-in for Unity's UnityEngine.AudioClip, AudioSource and AudioListener: no sound; they keep their values.
namespace UnityEngine
{
    // A clip lasts one second.
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }

        private bool playing;
        private float playStarted;

        // True from Play until Stop; a non-looping clip also ends once its length has passed (by Time.time),
        // so the game's one-shot sound objects (PlayAtPoint) destroy themselves as in Unity.
        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (clip == null) return false;
                if (loop) return true;
                float p = System.Math.Abs(pitch);
                if (p < 1E-06f) return true;
                if (Time.time - playStarted >= 1f / p) playing = false;
                return playing;
            }
        }

        public void Play() { playing = true; playStarted = Time.time; }
        public void Stop() { playing = false; }

        // Plays nothing.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        // The global volume (the game sets 0/1 as its mute).
        public static float volume { get; set; } = 1f;
    }
}
