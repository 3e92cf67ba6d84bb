// Stand-in for Unity's UnityEngine.TouchScreenKeyboard, the phone's on-screen keyboard (written from the game's
// callers, not Unity's code). Open shows it with a text; the host's Engine.Type types into the one last opened, until
// the game hides it (active = false).
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard open;

        public string text { get; set; }

        /// <summary>
        /// No getter, and setting true is ignored, unlike Unity.
        /// </summary>
        public bool active
        {
            set { if (!value && open == this) open = null; }
        }

        public static TouchScreenKeyboard Open(string text)
        {
            open = new TouchScreenKeyboard { text = text };
            return open;
        }
    }
}
