// Stand-in for the engine's PlayerPrefs: ints and strings kept in a file under EngineLoop.DataFolder, written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string _loadedFrom;

        static string FilePath => Path.Combine(EngineLoop.DataFolder, "PlayerPrefs.txt");

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Write();
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Write();
            }
        }

        /// <summary>The values of the current data folder, read from its file the first time.</summary>
        static Dictionary<string, object> Values
        {
            get
            {
                // When EngineLoop.DataFolder changes, the values are read again from the new
                // folder's file. Unity keeps a single store.
                if (_values != null && _loadedFrom == FilePath)
                {
                    return _values;
                }
                _loadedFrom = FilePath;
                _values = new Dictionary<string, object>();
                if (File.Exists(_loadedFrom))
                {
                    foreach (var line in File.ReadAllLines(_loadedFrom, Encoding.UTF8))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length != 3)
                        {
                            continue;
                        }
                        var key = Unescape(parts[1]);
                        if (parts[0] == "i" && int.TryParse(parts[2], out var i))
                        {
                            _values[key] = i;
                        }
                        else if (parts[0] == "s")
                        {
                            _values[key] = Unescape(parts[2]);
                        }
                    }
                }
                return _values;
            }
        }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var pair in _values)
            {
                sb.Append(pair.Value is int ? "i" : "s").Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.ToString())).Append('\n');
            }
            Directory.CreateDirectory(EngineLoop.DataFolder);
            File.WriteAllText(_loadedFrom, sb.ToString(), Encoding.UTF8);
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
