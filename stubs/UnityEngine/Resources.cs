// Stand-in for Unity's UnityEngine.Resources and TextAsset (written from the game's callers, not Unity's code).
// Files live in Resources/ beside the build output; a name is matched without its extension.
// <name>.prefab holds one line naming the root object's components (space- or comma-separated type names);
// it loads as a GameObject asset built like Engine.Spawn builds an object, outside the scene until Instantiate'd.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        internal TextAsset(string text)
        {
            content = text;
        }

        // The game always reads the text through ToString().
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            if (file == null) return null;
            // The asset takes the requested name, so a case-insensitive match keeps the caller's
            // casing, whereas Unity names an asset after its file.
            string name = Path.GetFileName(path);
            bool prefab = file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase);
            if (prefab && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)))
                return BuildPrefab(name, File.ReadAllText(file));
            if (prefab && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject g = BuildPrefab(name, File.ReadAllText(file));
                return g == null ? null : g.GetComponent(systemTypeInstance);
            }
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Sprite))
            {
                // A file that does not decode still yields a blank 2x2 texture, or a sprite over
                // one. Unity gives null for a resource that is not a texture.
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(file));
                tex.name = name;
                if (systemTypeInstance == typeof(Texture2D)) return tex;
                Sprite s = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s.name = name;
                return s;
            }
            // An image loaded without a type comes back here as a TextAsset of its raw bytes read
            // as text, unlike Unity, which gives its Texture2D.
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                TextAsset t = new TextAsset(File.ReadAllText(file));
                t.name = name;
                return t;
            }
            return null;
        }

        private static string FindFile(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
            foreach (string f in files)
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta")) return f;
            return null;
        }

        internal static GameObject BuildPrefab(string name, string text)
        {
            string line = null;
            foreach (string l in text.Split('\n'))
            {
                string s = l.Trim();
                if (s.Length == 0 || s.StartsWith("#") || s.StartsWith("//")) continue;
                line = s;
                break;
            }
            GameObject root = new GameObject(name, true);
            if (line == null) return root;
            List<Component> built = new List<Component>();
            foreach (string typeName in line.Split(new[] { ' ', ',', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Type t = FindType(typeName);
                if (t == null) { Debug.LogError("Resources: no component type " + typeName + " for prefab " + name); continue; }
                Component c = Runtime.AddComponent(root, t);
                built.Add(c);
            }
            foreach (Component c in built.ToArray())
                Engine.Fill(c, root, 0, true, built);
            return root;
        }

        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        // A component type by simple (or full) name, from any loaded assembly; game types first.
        internal static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found) && found != null) return found;
            found = Search(name);
            if (found == null || found.Assembly == typeof(Object).Assembly)
            {
                // The game's assembly may not be loaded yet (a test touching no game type first): load the
                // assemblies beside the build output once, then look again.
                LoadAssembliesBeside();
                found = Search(name) ?? found;
            }
            typeCache[name] = found;
            return found;
        }

        private static bool besideLoaded;

        private static void LoadAssembliesBeside()
        {
            if (besideLoaded) return;
            besideLoaded = true;
            HashSet<string> loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) loaded.Add(a.GetName().Name);
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                string n = Path.GetFileNameWithoutExtension(dll);
                if (loaded.Contains(n)) continue;
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); }
                catch (Exception) { }
            }
        }

        private static Type Search(string name)
        {
            Type found = null;
            Assembly stubs = typeof(Object).Assembly;
            Type fallback = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
                    if (t.Name != name && t.FullName != name) continue;
                    if (a != stubs) { found = t; break; }
                    if (fallback == null) fallback = t;
                }
                if (found != null) break;
            }
            return found ?? fallback;
        }
    }
}
