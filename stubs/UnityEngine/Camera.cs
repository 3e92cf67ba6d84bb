// Stand-in for Unity's UnityEngine.Camera and Screen (written from the game's callers, not Unity's code).
// Screen point = world point: ScreenToWorldPoint is the identity.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // Always exists: the active camera tagged "MainCamera", else any camera, else a new "Main Camera" object.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Object o in Runtime.FindAll(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (any == null) any = c;
                }
                if (any != null) return any;
                GameObject g = new GameObject("Main Camera");
                g.tag = "MainCamera";
                g.transform.position = new Vector3(0f, 0f, -10f);
                return g.AddComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;

        internal static void Reset()
        {
            width = 1280;
            height = 720;
        }
    }
}
