// Stand-in for the platform's TempData: values kept in memory for the session; a one-time value is
// removed when it is read.
using System.Collections.Generic;

namespace XPI
{
    public static class TempData
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        static readonly HashSet<string> _oneTime = new HashSet<string>();

        public static bool Has(string key) => _values.ContainsKey(key);

        public static void SetBool(string key, bool value, bool oneTimeUse = false) => Set(key, value, oneTimeUse);

        public static bool GetBool(string key, bool defaultValue = false) => Get(key, defaultValue);

        public static void Remove(string key)
        {
            _values.Remove(key);
            _oneTime.Remove(key);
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
