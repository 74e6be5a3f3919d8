/*
 * Linear search helpers and array conversion for IList<T>, with the match supplied as a predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Hotfix
{
    public static class IListExtensions
    {
        /// <summary>
        /// Returns the first index whose element satisfies compareFn, or -1; Count is read once
        /// before the loop.
        /// </summary>
        public static int IndexOf<T>(this IList<T> list, Func<T, bool> compareFn)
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

        public static bool HasItem<T>(this IList<T> list, Func<T, bool> compareFn)
        {
            return IndexOf(list, compareFn) >= 0;
        }

        /// <summary>
        /// Returns default when nothing matches, which cannot be told apart from a stored default
        /// element; use IndexOf when that difference matters.
        /// </summary>
        public static T FindItem<T>(this IList<T> list, Func<T, bool> compareFn)
        {
            int index = IndexOf(list, compareFn);

            if (index >= 0)
            {
                return list[index];
            }

            return default;
        }

        public static T[] ToArray<T>(this IList<T> list)
        {
            return Enumerable.ToArray(list);
        }

        /// <summary>
        /// Example: [1, 2, 3] with x =&gt; x * 10 gives [10, 20, 30], in the same order.
        /// </summary>
        public static TTo[] ToArray<TFrom, TTo>(this IList<TFrom> list, Func<TFrom, TTo> convertFn)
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
