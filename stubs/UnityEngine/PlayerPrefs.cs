// Stand-in for Unity's UnityEngine.PlayerPrefs (written from the game's callers, not Unity's code).
// Kept in a JSON file: the path in the environment variable UNITY_PLAYERPREFS, else playerprefs.json in the
// build output folder. Every Set/Delete writes the file; the store is read from it on first use.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> store;   // int, float or string values
        private static string loadedFrom;

        internal static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "playerprefs.json") : p;
            }
        }

        private static Dictionary<string, object> Store
        {
            get
            {
                string path = FilePath;
                // The store is reloaded from disk whenever the UNITY_PLAYERPREFS path differs from
                // the one last loaded, so changing the variable mid-run switches to another file,
                // while Unity keeps one store for the application.
                if (store != null && loadedFrom == path) return store;
                store = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    // Malformed JSON loads nothing, and an integer too large for int ends the
                    // load, keeping only the keys read before it; neither gives an error. Values
                    // that are not int, float or string are dropped.
                    try
                    {
                        JObject o = JObject.Parse(File.ReadAllText(path));
                        foreach (KeyValuePair<string, JToken> kv in o)
                        {
                            if (kv.Value.Type == JTokenType.Integer) store[kv.Key] = (int)kv.Value;
                            else if (kv.Value.Type == JTokenType.Float) store[kv.Key] = (float)kv.Value;
                            else if (kv.Value.Type == JTokenType.String) store[kv.Key] = (string)kv.Value;
                        }
                    }
                    catch (Exception) { }
                }
                return store;
            }
        }

        private static void Write()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = loadedFrom + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(store, Formatting.Indented));
            File.Move(tmp, loadedFrom, true);
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Store[key] = value; Write(); }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Store.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetFloat(string key, float value) { Store[key] = value; Write(); }

        // A missing key gives "" (callers Split and compare with string.Empty at once).
        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value) { Store[key] = value ?? ""; Write(); }

        public static bool HasKey(string key) { return Store.ContainsKey(key); }

        public static void DeleteKey(string key) { if (Store.Remove(key)) Write(); }

        public static void DeleteAll() { Store.Clear(); Write(); }

        // Engine.Reset: forget everything and remove the file.
        internal static void Reset()
        {
            string path = FilePath;
            store = new Dictionary<string, object>();
            loadedFrom = path;
            if (File.Exists(path)) File.Delete(path);
        }
    }
}
