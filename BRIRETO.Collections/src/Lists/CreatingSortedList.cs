/*
 * Sorted list whose indexer creates a missing value on read through Creator and stores it; the
 * default variant creates values with new T().
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Collections.Lists;

public class CreatingSortedList<TKey, T>
    : SortedList<TKey, T>
{
    public Converter<TKey, T> Creator;

    public CreatingSortedList()
    {
    }

    public CreatingSortedList(IDictionary<TKey, T> other, Converter<TKey, T> creator)
        : base(other)
    {
        Creator = creator;
    }

    public CreatingSortedList(Converter<TKey, T> creator)
    {
        Creator = creator;
    }

    /// <summary>
    /// The indexer hides the base one, so only calls through this type create values; reads through
    /// a SortedList or IDictionary reference still throw for missing keys.
    /// </summary>
    public new T this[TKey key]
    {
        get
        {
            if (!TryGetValue(key, out var result))
                this[key] = result = Creator(key);

            return result;
        }
        set => base[key] = value;
    }
}

public class DefaultCreatingSortedList<TKey, T>
    : CreatingSortedList<TKey, T> where T : new()
{
    public DefaultCreatingSortedList()
        : base(key => new T())
    {
    }

    public DefaultCreatingSortedList(IDictionary<TKey, T> other)
        : base(other, key => new T())
    {
    }
}
