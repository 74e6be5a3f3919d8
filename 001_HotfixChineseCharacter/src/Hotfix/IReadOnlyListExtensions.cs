/*
 * The same search and conversion helpers for IReadOnlyList<T>. The ReadOnly suffix matters:
 * List<T> implements both interfaces, so identically named extensions would make calls on a
 * List<T> ambiguous.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Hotfix
{
    public static class IReadOnlyListExtensions
    {
        /// <summary>
        /// Scans from the start and returns the first matching index, or -1.
        /// </summary>
        public static int IndexOfReadOnly<T>(this IReadOnlyList<T> list, Func<T, bool> compareFn)
        {
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                if (compareFn(list[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        public static bool HasItemReadOnly<T>(this IReadOnlyList<T> list, Func<T, bool> compareFn)
        {
            return IndexOfReadOnly(list, compareFn) >= 0;
        }

        /// <summary>
        /// When nothing matches it returns default, which cannot be told apart from a stored
        /// default element.
        /// </summary>
        public static T FindItemReadOnly<T>(this IReadOnlyList<T> list, Func<T, bool> compareFn)
        {
            int index = IndexOfReadOnly(list, compareFn);

            if (index >= 0)
            {
                return list[index];
            }

            return default;
        }

        public static T[] ToArrayReadOnly<T>(this IReadOnlyList<T> list)
        {
            return System.Linq.Enumerable.ToArray(list);
        }

        public static TTo[] ToArrayReadOnly<TFrom, TTo>(this IReadOnlyList<TFrom> list, Func<TFrom, TTo> convertFn)
        {
            int count = list.Count;
            TTo[] array = new TTo[count];
            for (int i = 0; i < count; i++)
            {
                array[i] = convertFn(list[i]);
            }

            return array;
        }
    }
}
