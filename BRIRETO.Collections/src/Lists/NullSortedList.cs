/*
 * Sorted list whose indexer returns default for a missing key instead of throwing; only calls
 * through this type get that behaviour.
 */
using System.Collections.Generic;

namespace BRIRETO.Collections.Lists;

public class NullSortedList<TKey, TValue> : SortedList<TKey, TValue>
{
    public NullSortedList()
    {
    }

    public NullSortedList(IDictionary<TKey, TValue> dictionary)
        : base(dictionary)
    {
    }

    public new TValue this[TKey key]
    {
        get => TryGetValue(key, out var result) ? result : default;
        set => base[key] = value;
    }
}
