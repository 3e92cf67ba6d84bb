// Stand-in for Unity's UnityEngine.SceneManagement (written from the game's callers, not Unity's code).
// Scenes are not stored: a load destroys what is not DontDestroyOnLoad, sets the active scene's name and
// raises sceneLoaded, where the host builds the scene. Inside a frame the load happens at the end of that frame.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name) { sceneName = name; }

        public string name { get { return sceneName ?? ""; } }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { Runtime.LoadScene(sceneName); }

        public static Scene GetActiveScene() { return new Scene(Runtime.sceneName); }

        internal static void RaiseSceneLoaded(string name)
        {
            Action<Scene, LoadSceneMode> h = sceneLoaded;
            if (h != null) h(new Scene(name), LoadSceneMode.Single);
        }

        internal static void Reset() { sceneLoaded = null; }
    }
}
