// Stand-in for ILRuntime.Redstone's collection helpers.
using System.Collections.Generic;

namespace ILRuntime.Redstone
{
    public static class CollectionExtensions
    {
        /// <summary>The value under key, or default when there is none.</summary>
        public static TValue Get<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default;
        }
    }
}
