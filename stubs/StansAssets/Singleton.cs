// Stand-in for Stan's Assets SA.Common.Pattern.Singleton<T>, written from the game's callers (not the vendor's code).
using System;
using System.Collections;
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>Instance finds the component in the scene or makes one on a new GameObject named after T
    /// (kept across scene loads); it never returns null.</summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        /// <summary>Runs a completion one frame later, as a device answers after the call has returned.</summary>
        protected void Later(Action completion)
        {
            StartCoroutine(NextFrame(completion));
        }

        static IEnumerator NextFrame(Action completion)
        {
            yield return null;
            completion();
        }
    }
}
