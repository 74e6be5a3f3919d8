// Stand-in for Odin Inspector's runtime helpers (Sirenix.Utilities).
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        /// <summary>True when the list is null or has no items.</summary>
        public static bool IsNullOrEmpty<T>(this IList<T> list) => list == null || list.Count == 0;
    }
}
