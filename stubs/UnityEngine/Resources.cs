// Stand-in for Unity's Resources and TextAsset: prefabs come from builders the player registers, text assets
// from files under <output dir>/Resources/ (not the real engine)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes;
        string m_text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_text = text; m_bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public string text
        {
            get
            {
                if (m_text == null)
                {
                    m_text = Encoding.UTF8.GetString(m_bytes);
                    if (m_text.Length > 0 && m_text[0] == '\uFEFF') m_text = m_text.Substring(1);
                }
                return m_text;
            }
        }

        public byte[] bytes { get { return m_bytes; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        /// <summary>Host API: the builder of the prefab loaded as Resources.Load(path); it is built once, on first load, outside every scene.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
            cache.Remove("GameObject:" + path);
        }

        internal static void Reset() { cache.Clear(); }

        /// <summary>Host API: the path a loaded prefab was loaded from (null for any other object).</summary>
        public static string PathOf(Object prefab)
        {
            foreach (KeyValuePair<string, Object> kv in cache)
                if (kv.Value == prefab && kv.Key.StartsWith("GameObject:")) return kv.Key.Substring(11);
            return null;
        }

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            Object found = null;
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = LoadPrefab(path);
                if (go != null)
                {
                    if (type.IsInstanceOfType(go)) return go;
                    found = go.GetComponent(type);
                    if (found != null) return found;
                }
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                found = LoadText(path);
                if (found != null) return found;
            }
            if (typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && !typeof(Component).IsAssignableFrom(type)
                && type != typeof(GameObject) && type != typeof(TextAsset) && !type.IsAbstract)
                return Placeholder(path, type);
            // Unity's Resources.Load returns null for a missing asset without logging; this stub
            // also writes a not-found line through EngineHost.Write.
            EngineHost.Write("[Resources] not found: " + path + " (" + type.Name + ")");
            return null;
        }

        static GameObject LoadPrefab(string path)
        {
            Object o;
            if (cache.TryGetValue("GameObject:" + path, out o)) return (GameObject)o;
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(path, out build)) return null;
            GameObject go = EngineHost.BuildPrefab(build);
            if (go != null) go.name = path.Substring(path.LastIndexOf('/') + 1);
            cache["GameObject:" + path] = go;
            return go;
        }

        static TextAsset LoadText(string path)
        {
            Object o;
            if (cache.TryGetValue("TextAsset:" + path, out o)) return (TextAsset)o;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar) + ext);
                if (!File.Exists(file)) continue;
                TextAsset t = new TextAsset(File.ReadAllBytes(file));
                t.name = Path.GetFileNameWithoutExtension(file);
                cache["TextAsset:" + path] = t;
                return t;
            }
            return null;
        }

        // Art (textures, materials, clips...) is not shipped: a blank placeholder of the asked type stands in.
        static Object Placeholder(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object o;
            if (cache.TryGetValue(key, out o)) return o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException)
            {
                // No constructor runs on this path, so field initializers are skipped and every
                // field of the placeholder holds its default value.
                o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                o.NewId();
            }
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            cache[key] = o;
            return o;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            List<Object> list = new List<Object>();
            string prefix = path.Length == 0 || path.EndsWith("/") ? path : path + "/";
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                List<string> keys = new List<string>(prefabBuilders.Keys);
                keys.Sort(StringComparer.Ordinal);
                foreach (string k in keys)
                {
                    if (k != path && !k.StartsWith(prefix)) continue;
                    GameObject go = LoadPrefab(k);
                    if (go == null) continue;
                    if (type.IsInstanceOfType(go)) list.Add(go);
                    else
                    {
                        Component c = go.GetComponent(type);
                        if (c != null) list.Add(c);
                    }
                }
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
                if (Directory.Exists(dir))
                {
                    List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                    files.Sort(StringComparer.Ordinal);
                    foreach (string f in files)
                    {
                        if (Array.IndexOf(textExtensions, Path.GetExtension(f).ToLowerInvariant()) < 0) continue;
                        string rel = Path.GetRelativePath(Root, f).Replace(Path.DirectorySeparatorChar, '/');
                        TextAsset t = LoadText(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                        if (t != null) list.Add(t);
                    }
                }
            }
            // Only registered prefabs, their components and text files are listed, never
            // placeholders, so a folder of other asset types gives an empty array here where Unity
            // would return those assets.
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here and the operation is already complete when returned; Unity
            // frees unreferenced assets before completing it.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
