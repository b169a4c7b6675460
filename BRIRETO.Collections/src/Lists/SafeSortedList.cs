/*
 * Locked sorted dictionary with ordered reads: the last value, the nearest lower key, and forward
 * or reverse walks, each taken under SyncRoot.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Collections.Dictionaries;

namespace BRIRETO.Collections.Lists;

public class SafeSortedList<TKey, TValue>
    : SafeDictionary<TKey, TValue, SortedList<TKey, TValue>>
{
    public SafeSortedList()
    {
    }

    public SafeSortedList(IDictionary<TKey, TValue> other)
    {
        // The copy uses SortedList's default key comparer.
        _dictionary = new SortedList<TKey, TValue>(other);
    }

    public TValue Last
    {
        get
        {
            lock (SyncRoot)
            {
                // Values are ordered by key, so the last one has the greatest key; an empty list
                // gives default.
                return _dictionary.Count > 0 ? _dictionary.Values[_dictionary.Count - 1] : default;
            }
        }
    }

    public TValue Pred(TKey key)
    {
        lock (SyncRoot)
        {
            // Linear scan from the end for the greatest key strictly below key; keys 10, 20, 30
            // give the value at 20 for 25 and default for 10.
            for (var i = _dictionary.Count - 1; i >= 0; i--)
                if (_dictionary.Comparer.Compare(_dictionary.Keys[i], key) < 0)
                    return _dictionary.Values[i];
        }

        return default;
    }

    public void ForEachValue(Action<TValue> action)
    {
        lock (SyncRoot)
        {
            foreach (var item in _dictionary.Values)
                action(item);
        }
    }

    public void ForEachReversed(Action<KeyValuePair<TKey, TValue>> action)
    {
        lock (SyncRoot)
        {
            // Keys and Values share indexes, so walking from the end pairs them in descending key
            // order.
            for (var i = _dictionary.Keys.Count - 1; i >= 0; i--)
                action(new KeyValuePair<TKey, TValue>(_dictionary.Keys[i], _dictionary.Values[i]));
        }
    }

    public IReadOnlyList<TValue> Values
    {
        get
        {
            lock (SyncRoot)
            {
                return _dictionary.Values.ToReadOnlyList();
            }
        }
    }
}
