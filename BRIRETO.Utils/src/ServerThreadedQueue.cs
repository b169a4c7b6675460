/*
 * Processes queued items one at a time on a worker thread that ThreadedQueueBase builds and stops,
 * and an auto-reset event wakes it. Each allowed wake-up swaps the normal list out under a lock
 * and runs its items. Whenever the urgent counter is nonzero, the urgent list is drained before
 * every item, and each urgent item sets its wait handle once done.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.Utils.Interlocked;

namespace BRIRETO.Utils
{
    public class ServerThreadedQueue<T> : ThreadedQueueBase, IThreadedQueue<T>
    {
        public bool IsBackground { get { return Thread.IsBackground; } set { Thread.IsBackground = value; } }

        public DateTime LastEnqueued { get; private set; }

        private List<HighPriorityItem> HighPriorityQueue = new List<HighPriorityItem>();
        private List<HighPriorityItem> HighPriorityOutsideQueue = new List<HighPriorityItem>();
        /// <summary>
        /// Counts urgent items queued but not yet handled, so the worker checks for them without
        /// locking; raised after each add and lowered as each is handled.
        /// </summary>
        private readonly InterlockedCounter HighPriorityItems = new InterlockedCounter();

        #region HighPriorityItem class

        private class HighPriorityItem
        {
            public readonly T Item;
            public readonly EventWaitHandle Handle;

            public HighPriorityItem(T item, EventWaitHandle handle)
            {
                Item = item;
                Handle = handle;
            }
        }

        #endregion

        private List<T> Queue = new List<T>();
        private List<T> OutsideQueue = new List<T>();
        /// <summary>
        /// Auto-reset, so sets made while the worker is busy collapse into one wake-up; that is
        /// enough because each wake-up runs the whole list it takes.
        /// </summary>
        private readonly AutoResetEvent Event = new AutoResetEvent(false);
        private readonly Action<T> ProcessItem;
        private readonly Func<bool> IsAllowed;

        /// <summary>
        /// Milliseconds to wait for a signal before TimeoutAction runs on the worker; -1 waits
        /// forever.
        /// </summary>
        public int Timeout = -1;
        public Action TimeoutAction;

        public ServerThreadedQueue(Action<T> processItem, Func<bool> isAllowed, string name, bool suppressLogs)
            : base(suppressLogs)
        {
            ProcessItem = processItem;
            IsAllowed = isAllowed;
            CreateThread(name, true);
            LastEnqueued = DateTime.UtcNow;
        }

        public ServerThreadedQueue(Action<T> processItem, Func<bool> isAllowed, string name)
            : this(processItem, isAllowed, name, false)
        {
            
        }

        public int Count { get { return Queue.Count; } }

        public int HighCount { get { return HighPriorityQueue.Count; } }

        public override void SignalStop()
        {
            if (Stopping)
                return;

            Stopping.Set();
            Event.Set();
        }

        public void Enqueue(T item)
        {
            LastEnqueued = DateTime.UtcNow;

            // Locks the thread object, the same lock the worker holds while swapping lists.
            lock (Thread)
                Queue.Add(item);

            Event.Set();
        }

        public void EnqueueHighPriority(T item, EventWaitHandle handle)
        {
            var highPriorityItem = new HighPriorityItem(item, handle);

            lock (Thread)
                HighPriorityQueue.Add(highPriorityItem);

            HighPriorityItems.Increment();
            Event.Set();
        }

        void HandleHighPriorityItem(HighPriorityItem item)
        {
            try
            {
                ProcessItem(item.Item);
            }
            finally
            {
                item.Handle?.Set();
            }
        }

        /// <summary>
        /// Example: with Queue [a, b] and an empty spare, Queue becomes the cleared spare and
        /// OutsideQueue holds [a, b]. Those run unlocked while new adds land in Queue. The refs let
        /// the swap reach the fields.
        /// </summary>
        private void DoProcessQueue<TItem>(ref List<TItem> queue, ref List<TItem> outsideQueue, bool checkHighPriorityQueue, Action<TItem> handleItem)
        {
            List<TItem> oldQueue;

            lock (Thread)
            {
                if (queue.Count == 0)
                    return;

                oldQueue = queue;

                queue = outsideQueue;
                queue.Clear();

                outsideQueue = oldQueue;
            }

            foreach (var item in oldQueue)
            {
                // An urgent item queued while item k runs is handled before item k+1; in the
                // nested pass each urgent item lowers the counter instead.
                if (checkHighPriorityQueue)
                {
                    if (!HighPriorityItems.Zero)
                        DoProcessQueue(ref HighPriorityQueue, ref HighPriorityOutsideQueue, false, HandleHighPriorityItem);
                }
                else
                    HighPriorityItems.Decrement();

                try
                {
                    handleItem(item);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Severity.Critical, "{0}", ex);
                }

                if (Stopping)
                    break;
            }
        }

        protected override void ProcessQueue()
        {
            while (!Stopping)
            {
                if (!Event.WaitOne(Timeout))
                {
                    if (TimeoutAction != null)
                        try
                        {
                            TimeoutAction();
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(Severity.Critical, "{0}", ex);
                        }

                    continue;
                }

                // A refusal consumes the wake-up, so items wait for a later signal; a null
                // callback always allows.
                if (IsAllowed == null || IsAllowed())
                {
                    DoProcessQueue(ref Queue, ref OutsideQueue, true, ProcessItem);

                    // Catches urgent items that arrived during the last normal item or while the
                    // normal list was empty.
                    if (!Stopping)
                    {
                        if (!HighPriorityItems.Zero)
                            DoProcessQueue(ref HighPriorityQueue, ref HighPriorityOutsideQueue, false, HandleHighPriorityItem);
                    }
                }
            }
        }
    }
}
