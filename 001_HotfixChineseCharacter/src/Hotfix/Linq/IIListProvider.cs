/*
 * A sequence that can also produce an array, a list or its element count.
 */
namespace Hotfix.Linq
{
    using System.Collections.Generic;

    internal interface IIListProvider<TElement> : IEnumerable<TElement>
    {
        TElement[] ToArray();

        List<TElement> ToList();

        int GetCount(bool onlyIfCheap);
    }
}
