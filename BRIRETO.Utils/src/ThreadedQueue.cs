/*
 * Runs queued items one at a time on one worker thread that sleeps on an auto-reset event until
 * Enqueue, EnqueueHighPriority or SignalStop wakes it. Each allowed wake-up swaps the normal list
 * out under a lock and runs its items. Between items it drains the urgent list whenever the urgent
 * counter is nonzero. Producers and the worker share the lists, the counter and the stopping flag,
 * and nothing runs until Start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.Utils.Interlocked;

namespace BRIRETO.Utils
{
    public class ThreadedQueue<T> : IThreadedQueue<T>
    {
        #region HighPriorityItem class

        private class HighPriorityItem
        {
            public readonly EventWaitHandle Handle;
            public readonly T Item;

            public HighPriorityItem(T item, EventWaitHandle handle)
            {
                Item = item;
                Handle = handle;
            }
        }

        #endregion

        /// <summary>
        /// Auto-reset, so several sets while the worker is busy collapse into one wake-up; that is
        /// enough because each wake-up runs the whole list it takes.
        /// </summary>
        private readonly AutoResetEvent _event = new AutoResetEvent(false);
        private readonly Func<bool> _isAllowed;
        /// <summary>
        /// Counts urgent items added but not yet handled, so the worker can check for them between
        /// items without taking the lock.
        /// </summary>
        private readonly InterlockedCounter _highPriorityItems = new InterlockedCounter();

        /// <summary>
        /// Each list has a spare; swapping the two lets producers fill a fresh list while the
        /// worker iterates the old one unlocked.
        /// </summary>
        private List<HighPriorityItem> _highPriorityOutsideQueue = new List<HighPriorityItem>();
        private List<HighPriorityItem> _highPriorityQueue = new List<HighPriorityItem>();
        private List<T> _outsideQueue = new List<T>();
        private readonly Action<T> _processItem;
        private List<T> _queue = new List<T>();
        private readonly InterlockedFlag _stopping = new InterlockedFlag(false);
        private Thread _thread;
        private bool _isBackground = true;

        /// <summary>
        /// Milliseconds to wait for a signal before TimeoutAction runs; -1 waits forever, and 5000
        /// runs it after every 5 s without a signal.
        /// </summary>
        public int Timeout = -1;

        public Action TimeoutAction;

        public ThreadedQueue(Action<T> processItem, Func<bool> isAllowed = null, string name = null)
        {
            _processItem = processItem;
            _isAllowed = isAllowed;
            _thread = new Thread(ProcessQueue) { IsBackground = true, Name = name };
            LastEnqueued = DateTime.UtcNow;
        }

        public ThreadedQueue(Action<T> processItem, string performerName) : this(processItem, null, performerName)
        {
        }

        public bool IsBackground { get { return _thread.IsBackground; } set { _thread.IsBackground = value; _isBackground = value; } }

        public int ThreadId { get { return _thread.ManagedThreadId; } }

        public DateTime LastEnqueued { get; private set; }

        public int Count { get { return _queue.Count; } }

        public bool IsStarted { get { return (_thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted; } }

        public void Start()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            // A thread cannot be started twice, so a restart stops the old one, ignoring errors,
            // and builds a copy with its name and background setting.
            if (IsStarted)
            {
                try
                {
                    Stop();
                }
                catch
                {

                }

                _thread = new Thread(ProcessQueue) { IsBackground = _isBackground, Name = _thread.Name };
            }
            // Clears the flag an earlier stop left set, which would otherwise end the new loop at
            // once.
            _stopping.Reset();
            _thread.Start();
        }

        public void Stop()
        {
            if (_stopping)
                return;

            SignalStop();

            // A worker stopping itself only signals, because joining its own thread would never
            // return.
            if (_thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
                Join();
        }

        public void Join()
        {
            string name = _thread.Name;
            Log.WriteLine(Severity.Verbose, "Join: #{0}", name);

            if ((_thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
                _thread.Join();

            Log.WriteLine(Severity.Verbose, "Joined: #{0}", name);
        }

        public void SignalStop()
        {
            if (_stopping)
                return;

            _stopping.Set();
            _event.Set();
        }

        public void Enqueue(T item)
        {
            LastEnqueued = DateTime.UtcNow;

            lock (_thread)
                _queue.Add(item);

            _event.Set();
        }

        public void EnqueueHighPriority(T item, EventWaitHandle handle)
        {
            var highPriorityItem = new HighPriorityItem(item, handle);

            lock (_thread)
                _highPriorityQueue.Add(highPriorityItem);

            // The item is added before the counter rises, so once the worker sees the count the
            // item is already listed.
            _highPriorityItems.Increment();
            _event.Set();
        }

        void HandleHighPriorityItem(HighPriorityItem item)
        {
            try
            {
                _processItem(item.Item);
            }
            finally
            {
                item.Handle?.Set();
            }
        }

        /// <summary>
        /// Example: with queue [a, b] and an empty spare, queue becomes the cleared spare and
        /// outsideQueue holds [a, b]. Those run outside the lock while an Enqueue(c) lands in the
        /// new queue for the next round. The refs let the swap change the fields themselves.
        /// </summary>
        private void DoProcessQueue<TItem>(ref List<TItem> queue, ref List<TItem> outsideQueue, bool checkHighPriorityQueue, Action<TItem> handleItem)
        {
            List<TItem> oldQueue;

            lock (_thread)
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
                try
                {
                    handleItem(item);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Severity.Critical, "{0}", ex);
                }

                // After a stop the rest of this batch is skipped; it stays in the spare list until
                // the next swap clears it.
                if (_stopping)
                    break;

                // Urgent items that arrived meanwhile run before the next normal item; in the
                // nested urgent pass each handled item decrements the counter instead.
                if (checkHighPriorityQueue)
                {
                    if (!_highPriorityItems.Zero)
                        DoProcessQueue(ref _highPriorityQueue, ref _highPriorityOutsideQueue, false, HandleHighPriorityItem);
                }
                else
                    _highPriorityItems.Decrement();
            }
        }

        private void ProcessQueue()
        {
            while (!_stopping)
            {
                if (!_event.WaitOne(Timeout))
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

                // A refusal uses up the wake-up, so items stay queued until a later signal finds
                // the callback allowing them; a null callback always allows.
                if (_isAllowed == null || _isAllowed())
                {
                    DoProcessQueue(ref _queue, ref _outsideQueue, true, _processItem);

                    // Drains urgent items that arrived during the last normal item or while the
                    // normal list was empty.
                    if (!_stopping)
                    {
                        if (!_highPriorityItems.Zero)
                            DoProcessQueue(ref _highPriorityQueue, ref _highPriorityOutsideQueue, false, HandleHighPriorityItem);
                    }
                }
            }
        }
    }
}
