// Stand-in for the platform's TempData (XPI): values kept in memory for the session.
// A one-time value is removed when it is read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace XPI
{
    public static partial class TempData
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        static readonly HashSet<string> _oneTime = new HashSet<string>();

        public static bool Has(string key) => _values.ContainsKey(key);

        public static void SetBool(string key, bool value, bool oneTimeUse = false) => Set(key, value, oneTimeUse);

        public static bool GetBool(string key, bool defaultValue = false) => Get(key, defaultValue);

        public static void SetInt(string key, int value, bool oneTimeUse = false) => Set(key, value, oneTimeUse);

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public static void SetFloat(string key, float value, bool oneTimeUse = false) => Set(key, value, oneTimeUse);

        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);

        public static void SetString(string key, string value, bool oneTimeUse = false) => Set(key, value, oneTimeUse);

        public static string GetString(string key, string defaultValue = null) => Get(key, defaultValue);

        public static void Remove(string key)
        {
            _values.Remove(key);
            _oneTime.Remove(key);
        }

        /// <summary>Removes every value whose key matches.</summary>
        public static void Clear(Func<string, bool> predicate)
        {
            foreach (var key in _values.Keys.Where(predicate).ToList())
            {
                Remove(key);
            }
        }

        static void Set(string key, object value, bool oneTimeUse)
        {
            _values[key] = value;
            if (oneTimeUse)
            {
                _oneTime.Add(key);
            }
            else
            {
                _oneTime.Remove(key);
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            if (!_values.TryGetValue(key, out var value) || !(value is T typed))
            {
                return defaultValue;
            }
            if (_oneTime.Contains(key))
            {
                Remove(key);
            }
            return typed;
        }
    }
}
