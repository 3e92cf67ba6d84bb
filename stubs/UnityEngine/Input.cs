// Stand-in for Unity's UnityEngine.Input (written from the game's callers, not Unity's code).
// Mouse only, button 0, driven by Engine.Press/Release/Move/Drag/Tap; screen point = world point.
namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 position;
        internal static bool held, down, up;
        internal static bool hasPointer;   // false until the host first puts the pointer somewhere

        public static Vector3 mousePosition { get { return position; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static bool GetMouseButton(int button) { return button == 0 && held; }

        internal static void Reset()
        {
            position = new Vector3(0f, 0f, 0f);
            held = down = up = false;
            hasPointer = false;
        }
    }
}
