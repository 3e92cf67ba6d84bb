// Stand-in for Unity's UnityEngine player loop: Engine is the host's part (no game file does it), a stand-in-only
// class written from DESIGN.md and the game's callers, not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Exceptions thrown by the game's message methods, Invokes and coroutines. Unity logs them and goes on;
        // so does the stand-in (they are printed too when UNITY_LOG=1). Tests may check this list.
        public static readonly List<Exception> Errors = new List<Exception>();

        // One frame: pending Starts; Physics2D.Simulate(dt) when autoSimulation, then FixedUpdate; mouse messages
        // (OnMouseOver/Exit); Update; LateUpdate; due Invokes and coroutines; due Destroys; then a scene load asked
        // for during the frame. Time.time advances by dt at the start of the frame.
        public static void Frame(float dt = 0.02f)
        {
            if (Runtime.inFrame) throw new InvalidOperationException("Engine.Frame called from inside a frame");
            Runtime.now += dt;
            Time.deltaTime = dt;
            // fixedDeltaTime follows each frame's dt here. In Unity it is a setting (0.02 by
            // default) that does not change with frame time.
            Time.fixedDeltaTime = dt;
            Time.frameCount++;
            Runtime.inFrame = true;
            try
            {
                Runtime.RunStarts();
                // Physics steps before FixedUpdate, once per frame with the frame's dt. Unity
                // calls FixedUpdate first, then steps physics, and may run several fixed steps in
                // one frame.
                if (Physics2D.autoSimulation) Physics2D.Simulate(dt);
                Runtime.CallAll("FixedUpdate");
                Runtime.MousePhase();
                Runtime.CallAll("Update");
                Runtime.CallAll("LateUpdate");
                Runtime.RunInvokes();
                // Coroutines resume after LateUpdate here. Unity resumes yield null and the other
                // waits after Update, before LateUpdate.
                Runtime.RunCoroutines();
                Runtime.RunDestroys();
            }
            finally
            {
                Runtime.inFrame = false;
            }
            if (Runtime.pendingScene != null)
            {
                string s = Runtime.pendingScene;
                Runtime.pendingScene = null;
                Runtime.DoLoadScene(s);
            }
        }

        // Runs frames of dt for `seconds` of game time.
        public static void Run(float seconds, float dt = 0.02f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Frame(dt);
        }

        // ---- input (screen point = world point); each call runs one frame ----

        // Button 0 goes down at p (GetMouseButtonDown true for this frame).
        public static void Press(Vector2 p)
        {
            Input.position = new Vector3(p.x, p.y, 0f);
            Input.hasPointer = true;
            Input.held = true;
            Input.down = true;
            try { Frame(); }
            finally { Input.down = false; }
        }

        // Button 0 goes up at p (GetMouseButtonUp true for this frame).
        public static void Release(Vector2 p)
        {
            Input.position = new Vector3(p.x, p.y, 0f);
            Input.hasPointer = true;
            Input.held = false;
            Input.up = true;
            try { Frame(); }
            finally { Input.up = false; }
        }

        // The pointer moves to p (button state unchanged).
        public static void Move(Vector2 p)
        {
            Input.position = new Vector3(p.x, p.y, 0f);
            Input.hasPointer = true;
            Frame();
        }

        // Press at `from`, move there in `steps` frames to `to`, release at `to`.
        public static void Drag(Vector2 from, Vector2 to, int steps = 5)
        {
            Press(from);
            for (int i = 1; i <= steps; i++)
            {
                float t = (float)i / steps;
                Move(new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t));
            }
            Release(to);
        }

        // Press and release on the object (its collider's centre, else its position), a frame each.
        public static void Tap(GameObject target)
        {
            if (Object.IsNull(target)) throw new ArgumentNullException("target", "Engine.Tap: the object is null or destroyed");
            Vector2 p;
            Collider2D col = target.GetComponent<Collider2D>();
            if (col != null) p = col.WorldCenter;
            else { Vector3 v = target.transform.position; p = new Vector2(v.x, v.y); }
            Press(p);
            Release(p);
        }

        public static void Tap(Component target)
        {
            Tap(target.gameObject);
        }

        // The player types on the open keyboard (TouchScreenKeyboard.Open): its text becomes `text`; one frame.
        public static void Type(string text)
        {
            if (TouchScreenKeyboard.open == null) throw new InvalidOperationException("Engine.Type: no keyboard is open");
            TouchScreenKeyboard.open.text = text;
            Frame();
        }

        // ---- building a scene ----

        private const int MaxDepth = 3;
        private static int spot;

        // A GameObject `name` with component T as a scene would hold it: each unset public or [SerializeField]
        // field gets a blank placeholder (see Fill); then Awake/OnEnable run. Returns the T component.
        public static T Spawn<T>(string name) where T : Component
        {
            return (T)Spawn(typeof(T), name);
        }

        public static Component Spawn(Type type, string name)
        {
            Runtime.suspend++;
            GameObject go;
            Component c;
            try
            {
                go = new GameObject(name);
                c = Runtime.AddComponent(go, type);
                Fill(c, go, 0, false, new List<Component> { c });
            }
            finally
            {
                Runtime.suspend--;
            }
            if (Runtime.suspend == 0) Runtime.WakeTree(go);
            return c;
        }

        // Fills the unset serialized fields of a game script:
        //   string -> ""; arrays -> length 0; List<> -> new list; [Serializable] class of the game -> new, filled;
        //   GameObject -> child with a 1x1 BoxCollider2D; Transform -> plain child; Unity component -> child holding it;
        //   game script -> the one already in the scene (or built in this call), else an INACTIVE child holding
        //   one, filled the same way (to depth MaxDepth); Sprite/AudioClip/Texture2D/other assets -> blank.
        // Each placeholder child sits at its own spot (x = 1000 + 3*i) so that a tap hits exactly one object.
        internal static void Fill(object target, GameObject owner, int depth, bool asset, List<Component> built)
        {
            foreach (FieldInfo f in FillFields(target.GetType()))
            {
                object cur = f.GetValue(target);
                if (cur is Object ? !Object.IsNull((Object)cur) : cur != null) continue;
                object v = Placeholder(f.FieldType, f.Name, owner, depth, asset, built);
                if (v != null) f.SetValue(target, v);
            }
        }

        private static object Placeholder(Type ft, string fieldName, GameObject owner, int depth, bool asset, List<Component> built)
        {
            if (ft == typeof(string)) return "";
            if (ft == typeof(Gradient) || ft == typeof(AnimationCurve)) return Activator.CreateInstance(ft);
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft == typeof(GameObject))
            {
                GameObject g = NewChild(owner, fieldName, asset);
                Runtime.AddComponent(g, typeof(BoxCollider2D));
                return g;
            }
            if (typeof(Transform).IsAssignableFrom(ft))
            {
                GameObject g = NewChild(owner, fieldName, asset);
                if (ft == typeof(RectTransform)) Runtime.EnsureRectTransform(g);
                return g.transform;
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                Type concrete = Concrete(ft);
                if (concrete == null) return null;
                if (IsGameScript(concrete))
                {
                    foreach (Component b in built)
                        if (!b.destroyed && ft.IsInstanceOfType(b)) return b;
                    foreach (Object o in Runtime.FindAll(ft, true))
                        return o;
                    if (depth + 1 > MaxDepth) return null;
                    GameObject g = NewChild(owner, fieldName, asset);
                    g.SetActive(false);
                    Component c = Runtime.AddComponent(g, concrete);
                    built.Add(c);
                    Fill(c, g, depth + 1, asset, built);
                    return c;
                }
                GameObject h = NewChild(owner, fieldName, asset);
                return Runtime.AddComponent(h, concrete);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                Object blank = null;
                if (ft == typeof(Texture2D)) blank = new Texture2D(2, 2);
                else if (!ft.IsAbstract)
                {
                    try { blank = (Object)Activator.CreateInstance(ft, true); }
                    catch (Exception) { blank = null; }
                }
                if (blank != null) blank.name = fieldName;
                return blank;
            }
            if (Runtime.IsPlainSerializable(ft) && depth < MaxDepth && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null)
            {
                object o = Activator.CreateInstance(ft, true);
                Fill(o, owner, depth + 1, asset, built);
                return o;
            }
            return null;
        }

        private static GameObject NewChild(GameObject owner, string name, bool asset)
        {
            GameObject g = new GameObject(name, asset);
            g.transform.SetParent(owner.transform, false);
            g.transform.position = new Vector3(1000f + 3f * spot, 0f, 0f);
            spot++;
            return g;
        }

        private static Type Concrete(Type t)
        {
            if (t == typeof(Renderer)) return typeof(SpriteRenderer);
            if (!t.IsAbstract && !t.IsInterface) return t;
            if (t.IsAssignableFrom(typeof(BoxCollider2D))) return typeof(BoxCollider2D);
            foreach (Type k in t.Assembly.GetTypes())
                if (!k.IsAbstract && t.IsAssignableFrom(k) && k.GetConstructor(System.Type.EmptyTypes) != null) return k;
            return null;
        }

        internal static bool IsGameScript(Type t)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(MonoBehaviour).Assembly;
        }

        private static readonly Dictionary<Type, List<FieldInfo>> fillFieldCache = new Dictionary<Type, List<FieldInfo>>();

        // Public or [SerializeField] instance fields declared by the game's own types (not the stand-ins).
        private static List<FieldInfo> FillFields(Type type)
        {
            List<FieldInfo> list;
            if (fillFieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(object) && k.Assembly != typeof(Object).Assembly; k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    list.Add(f);
                }
            }
            fillFieldCache[type] = list;
            return list;
        }

        // Destroys every object and clears PlayerPrefs (file too) and the stand-in's static state:
        // time, input, pending Invokes/coroutines/destroys, scene name and sceneLoaded handlers, errors.
        public static void Reset()
        {
            SceneManagement.SceneManager.Reset();
            Runtime.Reset();
            Time.Reset();
            Input.Reset();
            TouchScreenKeyboard.open = null;
            Screen.Reset();
            Physics2D.Reset();
            Application.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reset();
            Random.Reset(0);
            AudioListener.volume = 1f;
            Advertisements.Advertisement.testReady = false;
            global::ServiceStandIns.Reset();
            Errors.Clear();
            spot = 0;
        }
    }
}
