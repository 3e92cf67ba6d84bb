// Stand-in for Unity's UnityEngine.GameObject (written from the game's callers, not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool isAsset;             // a prefab loaded by Resources: not in the scene, no life cycle
        internal bool dontDestroyOnLoad;
        internal int order;                // creation order, for "newest on top" in point queries
        private bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transformComponent = new Transform();
            transformComponent.gameObjectRef = this;
            components.Add(transformComponent);
            Runtime.Register(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return transformComponent; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                Transform t = transformComponent;
                while (t != null)
                {
                    if (!t.gameObjectRef.active) return false;
                    t = t.parentRef;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            List<GameObject> tree = Runtime.Tree(this);
            List<bool> before = new List<bool>();
            foreach (GameObject g in tree) before.Add(g.activeInHierarchy);
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                if (now) Runtime.Activated(tree[i]);
                else Runtime.Deactivated(tree[i]);
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Runtime.AddComponent(this, type);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return transformComponent.GetComponentsInChildren<T>(includeInactive);
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = Runtime.SendMessageToAll(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- lookups ----

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Runtime.SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = Runtime.PathOf(g);
                    if (path == name || path.EndsWith("/" + name.TrimStart('/'))) return g;
                }
                else if (g.name == name) return g;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in Runtime.SceneObjects())
                if (g.activeInHierarchy && g.tag == tag) list.Add(g);
            return list.ToArray();
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
    }
}
