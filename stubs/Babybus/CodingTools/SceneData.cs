// Stand-in for the platform's scene tuning data: named values an artist sets on an object; none are
// set here, so each read answers the type's default.
using System.Collections.Generic;
using UnityEngine;

namespace Babybus.CodingTools
{
    public class SceneData : MonoBehaviour
    {
        /// <summary>The values by "group/key" (or key alone).</summary>
        public Dictionary<string, string> values = new Dictionary<string, string>();

        string Get(string group, string key) => values.TryGetValue(group == null ? key : group + "/" + key, out var value) ? value : null;

        public string GetString(string key) => Get(null, key) ?? "";

        public bool GetBool(string key) => bool.TryParse(Get(null, key), out var b) && b;

        public bool GetBool(string group, string key) => bool.TryParse(Get(group, key), out var b) && b;

        public bool GetBool(string group, string key, bool defaultValue) => bool.TryParse(Get(group, key), out var b) ? b : defaultValue;

        public int GetInt(string key) => int.TryParse(Get(null, key), out var i) ? i : 0;

        public int GetInt(string group, string key) => int.TryParse(Get(group, key), out var i) ? i : 0;

        public float GetFloat(string group, string key) => float.TryParse(Get(group, key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : 0f;
    }
}
