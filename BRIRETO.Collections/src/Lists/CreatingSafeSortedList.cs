/*
 * Locked sorted dictionary whose reads create and store a value through the creator for any
 * missing key, so a lookup always yields a value.
 */
using System;
using BRIRETO.Collections.Dictionaries;

namespace BRIRETO.Collections.Lists;

public class CreatingSafeSortedList<TKey, TValue> : SafeDictionary<TKey, TValue, CreatingSortedList<TKey, TValue>>
{
    public CreatingSafeSortedList(Converter<TKey, TValue> creator)
    {
        _dictionary.Creator = creator;
    }

    public new TValue this[TKey key]
    {
        get
        {
            lock (SyncRoot)
            {
                return _dictionary[key];
            }
        }
        set
        {
            lock (SyncRoot)
            {
                base[key] = value;
            }
        }
    }

    public void Execute(TKey key, Action<TValue> action)
    {
        lock (SyncRoot)
        {
            // The indexer takes the same lock again, which Monitor allows, so lookup or creation
            // and the action form one atomic step.
            var value = this[key];
            action(value);
        }
    }
}
