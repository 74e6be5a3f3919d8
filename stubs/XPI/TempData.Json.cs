// Stand-in for the platform's TempData (XPI): JSON values, kept as a JSON copy of the object given.
using Babybus.Uno;

namespace XPI
{
    public static partial class TempData
    {
        /// <summary>Keeps a JSON copy of obj: later changes to obj do not reach it.</summary>
        public static void SetJson(string key, object obj, bool oneTimeUse = false)
        {
            Set(key, BBJson.Deserialize(BBJson.Serialize(obj)), oneTimeUse);
        }

        public static BBJsonObject GetJson(string key, BBJsonObject defaultValue = null) => Get(key, defaultValue);
    }
}
