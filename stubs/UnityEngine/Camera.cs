// Stand-in for Unity's UnityEngine.Camera and Screen (written from the game's callers, not Unity's code).
// Screen point = world point: ScreenToWorldPoint/WorldToScreenPoint are the identity.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Color backgroundColor;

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

        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static float dpi { get { return 96f; } }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
        }
    }
}
