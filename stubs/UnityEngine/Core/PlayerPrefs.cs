// Stand-in for the Unity engine: PlayerPrefs, kept in a text file inside persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(EngineHost.PersistentDataPath, FileName);
                if (values == null || loadedFrom != path)
                {
                    values = Read(path);
                    loadedFrom = path;
                }
                return values;
            }
        }

        // One entry a line: kind (i, f, s), key, value, tab-separated; \t, \n and \\ escaped.
        static Dictionary<string, object> Read(string path)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            if (!File.Exists(path)) return d;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), raw = Unescape(parts[2]);
                if (parts[0] == "i") d[key] = int.Parse(raw, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") d[key] = float.Parse(raw, CultureInfo.InvariantCulture);
                else d[key] = raw;
            }
            return d;
        }

        public static void Save()
        {
            Dictionary<string, object> d = Values;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in d)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string raw = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(raw)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every SetInt or SetFloat rewrites the whole file at once, whereas Unity keeps
            // changes in memory until PlayerPrefs.Save or application quit.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        internal static void ForgetCache()
        {
            values = null;
            loadedFrom = null;
        }
    }
}
