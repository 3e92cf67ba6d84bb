// Stand-in for Unity's UnityEngine engine internals: object registry, life cycle, messages, Invoke, coroutines, cloning
// (written from the game's callers, not Unity's code). Internal; the host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Runtime
    {
        // ---- registry ----
        internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, creation order
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        private static int nextOrder;
        internal static bool inFrame;
        internal static int suspend;          // > 0: components added or activated now wait for Wake (Spawn, Instantiate)
        internal static double now;           // Time.time, kept in double so that sums of dt stay exact enough
        internal static string pendingScene;
        internal static string sceneName = "";
        internal static GameObject hovered;
        private const double Eps = 1e-5;

        internal static void Register(GameObject g)
        {
            g.order = nextOrder++;
            if (!g.isAsset) objects.Add(g);
        }

        internal static GameObject[] SceneObjects()
        {
            return objects.ToArray();
        }

        // g and all its descendants, parents before children.
        internal static List<GameObject> Tree(GameObject g)
        {
            List<GameObject> list = new List<GameObject>();
            AddTree(g.transformComponent, list);
            return list;
        }

        private static void AddTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObjectRef);
            foreach (Transform c in t.children) AddTree(c, list);
        }

        internal static string PathOf(GameObject g)
        {
            string p = g.name;
            for (Transform t = g.transformComponent.parentRef; t != null; t = t.parentRef) p = t.gameObjectRef.name + "/" + p;
            return "/" + p;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed) continue;
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type == typeof(GameObject) || type == typeof(Object)) { yield return g; if (type == typeof(GameObject)) continue; }
                foreach (Component c in g.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- components and life cycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) EnsureRectTransform(go);
                return go.transformComponent;
            }
            if (type.Namespace == "UnityEngine.UI") EnsureRectTransform(go);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (!go.isAsset && suspend == 0 && go.activeInHierarchy) Wake(c);
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObjectRef = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.isAsset) scripts.Add(mb);
        }

        internal static void EnsureRectTransform(GameObject go)
        {
            Transform old = go.transformComponent;
            if (old is RectTransform) return;
            RectTransform r = new RectTransform();
            r.gameObjectRef = go;
            r.localPos = old.localPos; r.localRot = old.localRot; r.localScl = old.localScl;
            r.parentRef = old.parentRef;
            if (old.parentRef != null)
            {
                int i = old.parentRef.children.IndexOf(old);
                old.parentRef.children[i] = r;
            }
            foreach (Transform c in old.children) { c.parentRef = r; r.children.Add(c); }
            go.components[go.components.IndexOf(old)] = r;
            go.transformComponent = r;
            old.destroyed = true;
        }

        // Awake, then OnEnable (once per component, when its object is first active).
        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            Call(mb, "Awake");
            if (!mb.destroyed && mb.enabledValue && !mb.enableCalled && mb.gameObjectRef.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Activated(GameObject g)
        {
            if (g.isAsset || suspend > 0) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c.destroyed) continue;
                if (!c.awoken) { Wake(c); continue; }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.enabledValue && !mb.enableCalled)
                {
                    mb.enableCalled = true;
                    Call(mb, "OnEnable");
                }
            }
        }

        internal static void Deactivated(GameObject g)
        {
            if (g.isAsset) return;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Call(mb, "OnDisable");
                }
            }
        }

        // Runs Awake/OnEnable for everything built while suspended (Spawn, Instantiate).
        internal static void WakeTree(GameObject root)
        {
            foreach (GameObject g in Tree(root))
                if (g.activeInHierarchy) Activated(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed || mb.gameObjectRef.isAsset || !mb.gameObjectRef.activeInHierarchy) return;
            if (mb.enabledValue && !mb.enableCalled) { mb.enableCalled = true; Call(mb, "OnEnable"); }
            else if (!mb.enabledValue && mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
        }

        // ---- message methods found by name (private ones too), cached per type ----

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly Dictionary<MethodInfo, Action<object>> fastCalls = new Dictionary<MethodInfo, Action<object>>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName)) { byName = new Dictionary<string, MethodInfo>(); methodCache[type] = byName; }
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0) { best = m; break; }
                    if (n == 1 && best == null) best = m;
                }
                if (best != null) { found = best; break; }
            }
            byName[name] = found;
            return found;
        }

        internal static bool HasMethod(Component c, string name)
        {
            return c is MonoBehaviour && FindMethod(c.GetType(), name) != null;
        }

        // Calls a message method with no argument; returns whether the method exists.
        internal static bool Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            Invoke(mb, m, null);
            return true;
        }

        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                if (m.GetParameters().Length == 0)
                {
                    Action<object> fast;
                    if (!fastCalls.TryGetValue(m, out fast))
                    {
                        ParameterExpression p = Expression.Parameter(typeof(object), "target");
                        fast = Expression.Lambda<Action<object>>(Expression.Call(Expression.Convert(p, m.DeclaringType), m), p).Compile();
                        fastCalls[m] = fast;
                    }
                    fast(mb);
                }
                else
                {
                    m.Invoke(mb, new object[] { arg });
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // Sends a message to every script on the object (enabled or not), as Unity does for
        // SendMessage, physics (OnTriggerEnter2D, OnCollisionEnter2D, ...) and mouse messages.
        internal static bool SendMessageToAll(GameObject go, string method, object arg)
        {
            if (Object.IsNull(go)) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), method);
                if (m == null) continue;
                any = true;
                Invoke(mb, m, arg);
            }
            return any;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Engine.Errors.Add(e);
            if (Debug.LogEnabled) Console.Error.WriteLine("[exception] " + e);
        }

        // ---- frame phases ----

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in scripts.ToArray())
                {
                    if (mb.started || !mb.awoken || mb.destroyed || !mb.enabledValue || !mb.gameObjectRef.activeInHierarchy) continue;
                    mb.started = true;
                    any = true;
                    Call(mb, "Start");
                }
                if (!any) break;
            }
        }

        internal static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (!mb.started || mb.destroyed || !mb.enabledValue || !mb.gameObjectRef.activeInHierarchy) continue;
                Call(mb, message);
            }
        }

        internal static void CallEveryScript(string message, object arg)
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.destroyed || !mb.awoken) continue;
                MethodInfo m = FindMethod(mb.GetType(), message);
                if (m != null) Invoke(mb, m, arg);
            }
        }

        // OnMouseOver every frame while the pointer is over the object's collider, OnMouseExit when it leaves.
        // Of the colliders under the pointer, the topmost one whose object listens to mouse messages is taken.
        internal static void MousePhase()
        {
            // Only OnMouseEnter, OnMouseOver and OnMouseExit are sent here. Unity also sends
            // OnMouseDown, OnMouseDrag, OnMouseUp and OnMouseUpAsButton.
            GameObject target = null;
            if (Input.hasPointer)
            {
                Vector3 mp = Input.mousePosition;
                foreach (Collider2D col in Physics2D.CollidersAt(new Vector2(mp.x, mp.y), Physics2D.DefaultRaycastLayers))
                {
                    GameObject g = col.gameObject;
                    bool listens = false;
                    foreach (Component c in g.components)
                        if (HasMethod(c, "OnMouseOver") || HasMethod(c, "OnMouseExit") || HasMethod(c, "OnMouseEnter")) { listens = true; break; }
                    if (listens) { target = g; break; }
                }
            }
            GameObject old = hovered;
            if (!ReferenceEquals(old, target) && !Object.IsNull(old)) SendMessageToAll(old, "OnMouseExit", null);
            hovered = target;
            if (target != null)
            {
                if (!ReferenceEquals(old, target)) SendMessageToAll(target, "OnMouseEnter", null);
                SendMessageToAll(target, "OnMouseOver", null);
            }
        }

        // ---- Invoke ----

        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;   // < 0: once
            public bool cancelled;
        }

        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new PendingInvoke { target = target, method = method, due = now + Math.Max(0f, time), repeat = repeat });
        }

        // the script's Invokes of the method by name still to run (IsInvoking, CancelInvoke)
        internal static List<PendingInvoke> Pending(MonoBehaviour target, string method)
        {
            return invokes.FindAll(p => p.target == target && p.method == method && !p.cancelled);
        }

        internal static void RunInvokes()
        {
            List<PendingInvoke> due = new List<PendingInvoke>();
            foreach (PendingInvoke p in invokes)
                if (!p.cancelled && p.due <= now + Eps) due.Add(p);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (PendingInvoke p in due)
            {
                int guard = 0;
                while (!p.cancelled && p.due <= now + Eps && guard++ < 1000)
                {
                    if (Object.IsNull(p.target)) { p.cancelled = true; break; }
                    MethodInfo m = FindMethod(p.target.GetType(), p.method);
                    if (m == null) { Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called."); p.cancelled = true; break; }
                    if (p.repeat < 0f) p.cancelled = true;
                    else p.due += Math.Max(p.repeat, 0.001f);
                    Invoke(p.target, m, null);
                }
            }
            invokes.RemoveAll(p => p.cancelled || Object.IsNull(p.target));
        }

        // ---- coroutines ----

        private class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitFor;
            public int lastFrame;
            public Coroutine handle;
        }

        private static readonly List<Routine> routines = new List<Routine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The routine starts even when the owner's object is inactive. Unity refuses to start
            // it then and logs an error.
            if (routine == null) throw new ArgumentNullException("routine");
            Routine r = new Routine { owner = owner, handle = new Coroutine() };
            r.stack.Push(routine);
            Step(r);
            if (!r.handle.done) routines.Add(r);
            return r.handle;
        }

        private static void Step(Routine r)
        {
            r.lastFrame = Time.frameCount;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); r.stack.Clear(); break; }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { r.stack.Push(nested); continue; }
                r.waitFor = y;
                return;
            }
            r.handle.done = true;
        }

        private static bool Ready(Routine r)
        {
            if (Time.frameCount <= r.lastFrame) return false;
            WWW www = r.waitFor as WWW;
            if (www != null) return www.isDone;
            Coroutine co = r.waitFor as Coroutine;
            if (co != null) return co.done;
            // Any other yielded value, null included, resumes in the next frame. In Unity a
            // WaitForSeconds or similar instruction waits for its own condition.
            return true;
        }

        internal static void RunCoroutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                // A coroutine ends only if its object is inactive when this phase runs. Unity
                // stops coroutines the moment the object is deactivated, so a coroutine whose
                // object is deactivated and reactivated within one frame survives here but not in
                // Unity.
                if (Object.IsNull(r.owner) || !r.owner.gameObjectRef.activeInHierarchy)
                {
                    r.handle.done = true;
                    continue;
                }
                if (Ready(r)) Step(r);
            }
            routines.RemoveAll(r => r.handle.done);
        }

        // ---- destroy ----

        private class PendingDestroy
        {
            public Object target;
            public double due;
        }

        private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            if (delay <= 0f && !inFrame) { DestroyNow(obj); return; }
            destroys.Add(new PendingDestroy { target = obj, due = now + Math.Max(0f, delay) });
        }

        internal static void RunDestroys()
        {
            foreach (PendingDestroy p in destroys.ToArray())
                if (p.due <= now + Eps) { destroys.Remove(p); DestroyNow(p.target); }
            destroys.RemoveAll(p => Object.IsNull(p.target));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null) DestroyGameObject(go);
            else if (comp is Transform) Debug.LogError("Destroying the Transform component is not permitted.");
            else if (comp != null)
            {
                GameObject owner = comp.gameObjectRef;
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
                if (mb != null && mb.awoken) Call(mb, "OnDestroy");
                comp.destroyed = true;
                owner.components.Remove(comp);
                if (mb != null) scripts.Remove(mb);
            }
            else obj.destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree) Deactivated(g);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed && !g.isAsset) Call(mb, "OnDestroy");
                }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) scripts.Remove(mb);
                }
                objects.Remove(g);
                if (ReferenceEquals(hovered, g)) hovered = null;
            }
            Transform t = go.transformComponent;
            if (t.parentRef != null) { t.parentRef.children.Remove(t); t.parentRef = null; }
        }

        // ---- scenes ----

        private static bool resetting;

        internal static void LoadScene(string name)
        {
            if (resetting) return;
            if (inFrame) { pendingScene = name; return; }
            // Outside a frame the scene loads at once. Unity's SceneManager.LoadScene completes
            // only in the next frame.
            DoLoadScene(name);
        }

        internal static void DoLoadScene(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transformComponent.parentRef == null && !g.dontDestroyOnLoad) DestroyNow(g);
            sceneName = name;
            SceneManagement.SceneManager.RaiseSceneLoaded(name);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).gameObjectRef;
            if (srcGo == null)
            {
                // Objects that are neither GameObjects nor components are copied shallowly, field
                // by field, so their arrays and lists stay shared with the original. Unity copies
                // them through serialization, which gives new collections.
                MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
                Object copy = (Object)mc.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            suspend++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map, pairs);
                foreach (KeyValuePair<Component, Component> pr in pairs) CopyFields(pr.Key, pr.Value, map);
                root.name = srcGo.name + "(Clone)";
                if (parent != null && !Object.IsNull(parent))
                {
                    root.transformComponent.parentRef = parent;
                    parent.children.Add(root.transformComponent);
                    if (position.HasValue) root.transformComponent.position = position.Value;
                    if (rotation.HasValue) root.transformComponent.rotation = Fix(rotation.Value);
                }
                else
                {
                    if (position.HasValue) root.transformComponent.localPos = position.Value;
                    if (rotation.HasValue) root.transformComponent.localRot = Fix(rotation.Value);
                }
            }
            finally { suspend--; }
            if (suspend == 0) WakeTree(root);
            if (original is GameObject) return root;
            return (Object)map[original];
        }

        private static Quaternion Fix(Quaternion q)
        {
            return q.x == 0f && q.y == 0f && q.z == 0f && q.w == 0f ? Quaternion.identity : q;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.tag = src.tag;
            dst.layer = src.layer;
            if (!src.activeSelf) dst.SetActive(false);
            if (src.transformComponent is RectTransform) EnsureRectTransform(dst);
            Transform st = src.transformComponent, dt = dst.transformComponent;
            dt.localPos = st.localPos; dt.localRot = st.localRot; dt.localScl = st.localScl;
            map[src] = dst;
            map[st] = dt;
            pairs.Add(new KeyValuePair<Component, Component>(st, dt));
            foreach (Component c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(dst, n);
                Behaviour sb = c as Behaviour;
                if (sb != null) ((Behaviour)n).enabledValue = sb.enabledValue;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObjectRef, map, pairs);
                cc.transformComponent.parentRef = dt;
                dt.children.Add(cc.transformComponent);
            }
            return dst;
        }

        private static readonly Dictionary<Type, List<FieldInfo>> copyFieldCache = new Dictionary<Type, List<FieldInfo>>();

        // The fields a clone copies: every instance field (public and private) below the core classes.
        private static List<FieldInfo> CopyFieldList(Type type)
        {
            List<FieldInfo> list;
            if (copyFieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            // Unity copies only serialized fields, so its clones keep field-initializer values for
            // private and [NonSerialized] fields. Here those fields are copied from the original
            // too.
            for (Type k = type; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
                 && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(Transform); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            }
            copyFieldCache[type] = list;
            return list;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopyFieldList(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        // References into the cloned tree are remapped; arrays, lists and [Serializable] plain objects are copied.
        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if (uo != null)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type vt = v.GetType();
            if (vt.IsValueType || v is string) return v;
            if (depth > 8) return v;
            Array a = v as Array;
            if (a != null)
            {
                Type et = vt.GetElementType();
                if (a.Rank != 1 || et.IsValueType || et == typeof(string)) return a.Clone();
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v) nl.Add(CopyValue(item, map, depth + 1));
                return nl;
            }
            if (IsPlainSerializable(vt))
            {
                object n = RuntimeHelpers.GetUninitializedObject(vt);
                for (Type k = vt; k != null && k != typeof(object); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        // A [Serializable] class of the game's own (not a library type, not a Unity object).
        internal static bool IsPlainSerializable(Type t)
        {
            if (!t.IsClass || t.IsAbstract || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
            if (t.Assembly == typeof(object).Assembly || t.Assembly == typeof(Object).Assembly) return false;
            string ns = t.Namespace ?? "";
            return !ns.StartsWith("System") && !ns.StartsWith("Newtonsoft");
        }

        // ---- reset ----

        internal static void Reset()
        {
            inFrame = false;
            suspend = 0;
            pendingScene = null;
            resetting = true;
            try
            {
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && g.transformComponent.parentRef == null) DestroyNow(g);
            }
            finally { resetting = false; }
            foreach (GameObject g in objects) g.destroyed = true;
            pendingScene = null;
            objects.Clear();
            scripts.Clear();
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            hovered = null;
            now = 0;
            sceneName = "";
        }
    }
}
