/*
 * List wrapper that runs every operation under SyncRoot. Mutators return the count after the
 * change, and the extraction methods hand back the removed elements.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Collections.Lists;

public class SafeList<T>
{
    protected List<T> _List;

    public SafeList()
    {
        _List = new List<T>();
    }

    public SafeList(IEnumerable<T> list)
    {
        _List = new List<T>(list);
    }

    public int Count
    {
        get
        {
            lock (SyncRoot)
            {
                return _List.Count;
            }
        }
    }

    public object SyncRoot { get; } = new object();

    public int Add(T item)
    {
        lock (SyncRoot)
        {
            _List.Add(item);
            return _List.Count;
        }
    }

    public int AddRange(IEnumerable<T> items)
    {
        lock (SyncRoot)
        {
            _List.AddRange(items);
            return _List.Count;
        }
    }

    public int Remove(T item)
    {
        lock (SyncRoot)
        {
            // The count is returned whether or not the item was found; only the first equal item
            // is removed.
            _List.Remove(item);
            return _List.Count;
        }
    }

    public List<T> Clear()
    {
        lock (SyncRoot)
        {
            // The old list instance itself goes to the caller and the wrapper continues with a
            // fresh one, so the caller owns the result without a copy.
            var result = _List;
            _List = new List<T>();
            return result;
        }
    }

    public void ForEach(Action<T> action)
    {
        lock (SyncRoot)
        {
            // The action runs under the lock; changing the list inside it makes List.ForEach
            // throw.
            _List.ForEach(action);
        }
    }

    public void RemoveIf(Predicate<T> predicate)
    {
        lock (SyncRoot)
        {
            _List.RemoveAll(predicate);
        }
    }

    /// <summary>
    ///     Extact element and return it as a list
    /// </summary>
    public IEnumerable<T> ExtractIf(Predicate<T> pred)
    {
        var output = new List<T>(_List.Count);
        lock (SyncRoot)
        {
            // Walking backward keeps RemoveAt from shifting unvisited elements, and the final
            // Reverse restores the original order; e.g. [1,2,3,4] with an even test leaves [1,3]
            // and returns [2,4].
            for (var index = _List.Count - 1; index >= 0; index--)
            {
                var res = _List[index];
                if (pred(res))
                {
                    _List.RemoveAt(index);
                    output.Add(res);
                }
            }
        }

        output.Reverse();
        return output;
    }

    /// <summary>
    ///     Clear all element and return
    /// </summary>
    public List<T> ClearValues()
    {
        lock (SyncRoot)
        {
            // Unlike Clear, this copies the elements and empties the same instance.
            var result = new List<T>(_List);
            _List.Clear();
            return result;
        }
    }

    public int FindIndex(Predicate<T> pred)
    {
        lock (SyncRoot)
        {
            return _List.FindIndex(pred);
        }
    }

    public T? Find(Predicate<T> pred)
    {
        lock (SyncRoot)
        {
            // Returns default when nothing matches.
            return _List.Find(pred);
        }
    }

    public void RemoveAt(int ind)
    {
        lock (SyncRoot)
        {
            _List.RemoveAt(ind);
        }
    }

    public bool Any(Predicate<T> pred)
    {
        lock (SyncRoot)
        {
            return _List.Exists(pred);
        }
    }

    public T this[int index]
    {
        get
        {
            lock (SyncRoot)
            {
                // An index outside 0 to Count-1 throws ArgumentOutOfRangeException, as List does.
                return _List[index];
            }
        }
        set
        {
            lock (SyncRoot)
            {
                _List[index] = value;
            }
        }
    }

    public List<T> ToList()
    {
        lock (SyncRoot)
        {
            return new List<T>(_List);
        }
    }

    public bool Contains(T item)
    {
        lock (SyncRoot)
        {
            return _List.Contains(item);
        }
    }
}
