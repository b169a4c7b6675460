/*
 * Blocking FIFO queue where an auto-reset event announces waiting items. Enqueue sets the event,
 * and timed dequeues wait on it. Each dequeue sets the event again while items remain, so the next
 * waiter wakes. Counters tally items in and out for GetStats.
 */
using System.Collections.Generic;
using System.Threading;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Collections.Queues;

public class SyncQueue<T>
{
    protected Queue<T> Queue { get; } = new Queue<T>(1000);
    protected object SyncRoot { get; } = new object();
    protected AutoResetEvent ResetEvent { get; } = new AutoResetEvent(false);

    public int CounterIn { get; protected set; }
    public int CounterOut { get; protected set; }

    // Return count
    public int Enqueue(T item)
    {
        int count;
        lock (SyncRoot)
        {
            Queue.Enqueue(item);
            ResetEvent.Set();
            CounterIn++;
            count = Queue.Count;
        }

        return count;
    }

    public T? Dequeue(int timeoutMs)
    {
        // On timeout, default is returned, the same value a stored default item would give. A
        // signal left after a no-wait dequeue can wake this call with the queue already empty,
        // which also gives default.
        if (!ResetEvent.WaitOne(timeoutMs, false))
            return default;

        return DequeueNoWait();
    }

    public Option<T> OptionDequeue(int timeoutMs)
    {
        if (!ResetEvent.WaitOne(timeoutMs, false))
            return None;

        // Optional maps a null item to None.
        return Optional(DequeueNoWait());
    }

    public T? DequeueNoWait()
    {
        lock (SyncRoot)
        {
            // The tuple increments CounterOut only when an item is actually taken.
            var res = Queue.Count > 0 ? (CounterOut++, Queue.Dequeue()).Item2 : default;

            // The wait consumed the event's single signal, so it is raised again to let the next
            // waiter take a remaining item.
            if (Queue.Count > 0)
                ResetEvent.Set();

            return res;
        }
    }

    public Option<T> OptionDequeueNoWait()
    {
        // The unlocked count check is only a quick exit; the count is checked again under the
        // lock.
        if (Count <= 0)
            return None;

        lock (SyncRoot)
        {
            var res = Queue.Count > 0 ? (CounterOut++, Optional(Queue.Dequeue())).Item2 : None;

            if (Queue.Count > 0)
                ResetEvent.Set();

            return res;
        }
    }

    // Return count
    public int Count => Queue.Count;

    public void Clear()
    {
        lock (SyncRoot)
        {
            Queue.Clear();
        }
    }

    public string GetStats()
    {
        return $"Queue {CounterIn}/{CounterOut}";
    }

    public void ClearStats()
    {
        lock (SyncRoot)
        {
            CounterIn = 0;
            CounterOut = 0;
        }
    }
}
