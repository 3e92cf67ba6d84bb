// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (written from the game's callers, not Unity's code).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;   // OnEnable has run and OnDisable not since

        public GameObject gameObject { get { return gameObjectRef; } }

        public Transform transform { get { return gameObjectRef == null ? null : gameObjectRef.transformComponent; } }

        public override string name
        {
            get { return gameObjectRef == null ? base.name : gameObjectRef.name; }
            set { if (gameObjectRef == null) base.name = value; else gameObjectRef.name = value; }
        }

        public string tag
        {
            get { return gameObjectRef.tag; }
            set { gameObjectRef.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in Runtime.Tree(gameObjectRef))
            {
                if (!includeInactive && g != gameObjectRef && !g.activeInHierarchy) continue;
                T c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
            foreach (GameObject g in Runtime.Tree(gameObjectRef))
            {
                if (!includeInactive && g != gameObjectRef && !g.activeInHierarchy) continue;
                list.AddRange(g.GetComponents<T>());
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Parents are walked whatever their active state. Unity's parameterless
            // GetComponentInParent returns only components on active GameObjects.
            Transform t = transform;
            while (t != null)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
                t = t.parentRef;
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            gameObjectRef.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObjectRef.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        // Disabled behaviours get no Start/Update; switching runs OnEnable/OnDisable.
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                Runtime.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Calls the method (private ones too) by name after `time` seconds of game time.
        public void Invoke(string methodName, float time)
        {
            Runtime.AddInvoke(this, methodName, time, -1f);
        }

        public bool IsInvoking(string methodName)
        {
            return Runtime.Pending(this, methodName).Count > 0;
        }

        public void CancelInvoke(string methodName)
        {
            Runtime.Pending(this, methodName).ForEach(p => p.cancelled = true);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Runtime.AddInvoke(this, methodName, time, repeatRate);
        }

        // Runs the first step at once; later steps in the frames after (yield null, WWW).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }
}
