// Stand-in of the Unity engine: Resources (text files next to the assembly, host prefabs, blank placeholders), TextAsset, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// TextAsset keeps raw bytes and decodes them as UTF-8 on each read of text. Resources checks
    /// host prefabs first, then reads a file with any extension from a Resources folder beside the
    /// running assembly. PlayerPrefs calls Sync before every access, which reloads the JSON file
    /// whenever its path, write time or length has changed.
    /// </summary>
    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public byte[] bytes { get { return m_bytes; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, file + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == file) return f;
            return null;
        }

        // Untyped: a host prefab, else a text file, else null.
        public static Object Load(string path)
        {
            GameObject go;
            if (Host.Prefabs.TryGetValue(path, out go) && go != null) return go;
            return LoadText(path);
        }

        static TextAsset LoadText(string path)
        {
            string f = FindFile(path);
            if (f == null) return null;
            TextAsset t = new TextAsset();
            t.m_bytes = File.ReadAllBytes(f);
            t.name = Path.GetFileName(path);
            return t;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(GameObject))
            {
                GameObject go;
                return Host.Prefabs.TryGetValue(path, out go) && go != null ? go : null;
            }
            if (systemTypeInstance == typeof(TextAsset)) return LoadText(path);
            if (systemTypeInstance == typeof(Object)) return Load(path);
            if (!typeof(Object).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract
                || typeof(Component).IsAssignableFrom(systemTypeInstance)) return null;
            // For any other concrete Object type this stub makes a new blank instance named after
            // the path even when nothing exists there, unlike Unity, which returns null for a
            // missing asset.
            Object o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = Path.GetFileName(path);
            return o;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The load runs at once and the request is already done, unlike Unity, where it
            // completes over later frames.
            ResourceRequest r = new ResourceRequest();
            r.m_asset = Load(path, type);
            r.m_progress = 1f;
            r.m_isDone = true;
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded; this stub only returns an operation already marked done.
            AsyncOperation op = new AsyncOperation();
            op.m_progress = 1f;
            op.m_isDone = true;
            return op;
        }
    }

    // Kept in prefs/PlayerPrefs.json under Application.persistentDataPath (a folder of its own, as on a
    // device they are not among the app's files); written on every change,
    // re-read when the path or the file's write time/length changes.
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> data = new Dictionary<string, string[]>(); // key -> [type, value]
        static string loadedPath;
        static DateTime loadedStamp;
        static long loadedLength = -1;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs", "PlayerPrefs.json"); } }

        static void Sync()
        {
            string p = FilePath;
            bool exists = File.Exists(p);
            DateTime stamp = exists ? File.GetLastWriteTimeUtc(p) : DateTime.MinValue;
            long len = exists ? new FileInfo(p).Length : -1;
            if (p == loadedPath && stamp == loadedStamp && len == loadedLength) return;
            data = new Dictionary<string, string[]>();
            if (exists)
            {
                try { data = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(p)) ?? data; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + p + ": " + e.Message); }
            }
            loadedPath = p;
            loadedStamp = stamp;
            loadedLength = len;
        }

        static void Write()
        {
            string p = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(p));
            File.WriteAllText(p, JsonSerializer.Serialize(data));
            loadedPath = p;
            loadedStamp = File.GetLastWriteTimeUtc(p);
            loadedLength = new FileInfo(p).Length;
        }

        static void Set(string key, string type, string value)
        {
            Sync();
            data[key] = new string[] { type, value };
            Write();
        }

        static string Get(string key, string type)
        {
            Sync();
            string[] v;
            return data.TryGetValue(key, out v) && v != null && v.Length == 2 && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i");
            return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "f");
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "s") ?? defaultValue;
        }

        public static bool HasKey(string key) { Sync(); return data.ContainsKey(key); }
        public static void DeleteKey(string key) { Sync(); if (data.Remove(key)) Write(); }
        public static void DeleteAll() { Sync(); data.Clear(); Write(); }
        public static void Save() { Sync(); Write(); }
    }
}
