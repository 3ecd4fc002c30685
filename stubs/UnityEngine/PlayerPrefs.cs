// Stand-in for Unity's PlayerPrefs: kept in a file in the folder named by env PLAYER_PREFS_DIR (default ./save) (not the real engine)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYER_PREFS_DIR");
                if (string.IsNullOrEmpty(dir)) dir = "save";
                return Path.Combine(dir, "playerprefs.txt");
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        // One entry a line: type letter (i, f, s), tab, escaped key, tab, escaped value.
        static void Load()
        {
            values = new Dictionary<string, object>();
            string file = FilePath;
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string v = Unescape(parts[2]);
                if (parts[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                else values[key] = v;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        internal static void Flush()
        {
            if (!dirty || values == null) return;
            dirty = false;
            string file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
        }

        internal static void Unload() { values = null; dirty = false; }

        static void Set(string key, object value)
        {
            Values[key] = value;
            dirty = true;
            // Outside a frame, every change is written to the file at once. Unity keeps changes in
            // memory until Save is called or the application quits.
            if (!EngineHost.inFrame) Flush();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                dirty = true;
                if (!EngineHost.inFrame) Flush();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            dirty = true;
            if (!EngineHost.inFrame) Flush();
        }

        public static void Save()
        {
            if (values != null) dirty = true;
            Flush();
        }
    }
}
