/*
 * Queue wrapped so every operation runs under the public SyncRoot, which callers can also lock to
 * group several calls into one atomic step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Collections.Queues;

public class SafeQue<T>
{
    private readonly Queue<T> _queue = new();
    public object SyncRoot { get; } = new();

    public int Count
    {
        get
        {
            lock (SyncRoot)
            {
                return _queue.Count;
            }
        }
    }

    public void Enqueue(T item)
    {
        lock (SyncRoot)
        {
            _queue.Enqueue(item);
        }
    }

    public T Dequeue()
    {
        lock (SyncRoot)
        {
            // Throws when the queue is empty, as Queue<T>.Dequeue does.
            return _queue.Dequeue();
        }
    }

    public T? DequeueOrNull()
    {
        lock (SyncRoot)
        {
            return _queue.Count > 0 ? _queue.Dequeue() : default;
        }
    }

    public Option<T> DequeueOption()
    {
        lock (SyncRoot)
        {
            // Optional turns a null item into None as well as an empty queue.
            return _queue.Any() ? Optional(_queue.Dequeue()) : None;
        }
    }

    public void Clear()
    {
        lock (SyncRoot)
        {
            _queue.Clear();
        }
    }

    /// <summary>
    ///     Clear all element and return
    /// </summary>
    public List<T> ClearValues()
    {
        lock (SyncRoot)
        {
            // The copy keeps FIFO order.
            var result = new List<T>(_queue);
            _queue.Clear();
            return result;
        }
    }

    public void DequeueForEach(Action<T> action)
    {
        lock (SyncRoot)
        {
            // Every action runs while the lock is held, so Enqueue calls from other threads block
            // until the loop ends with the queue empty.
            while (_queue.Count > 0)
                action(_queue.Dequeue());
        }
    }
}
