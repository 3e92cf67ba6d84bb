// Stand-in for Unity's immediate-mode UnityEngine.GUI, written from the game's callers (nothing is drawn).
namespace UnityEngine
{
    public static class GUI
    {
        // No GUI is drawn, so no button is ever clicked.
        public static bool Button(Rect position, string text) => false;
    }
}
