/*
 * ThreadedQueueBase owns a worker thread and a stopping flag, and subclasses supply ProcessQueue
 * as the thread body and SignalStop to wake it. Stop signals, then waits up to 10 seconds before
 * aborting a hung worker. ThreadedQueueNet4 sleeps on an auto-reset event, swaps the normal list
 * out under a lock and runs each item. Before every item it drains the urgent list, and it treats
 * an abort as a stop so the thread ends normally.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.Utils.Interlocked;

namespace BRIRETO.Utils
{
    public abstract class ThreadedQueueBase
    {
        /// <summary>
        /// The name and background setting are kept so a restart can build an identical thread.
        /// </summary>
        private bool _background;
        private string _name;
        /// <summary>
        /// When set, join messages log at Quiet instead of Verbose; the forced-abort warning is
        /// logged either way.
        /// </summary>
        private readonly bool _suppressLogs;

        protected Thread Thread;
        public abstract void SignalStop();

        protected abstract void ProcessQueue();

        protected readonly InterlockedFlag Stopping = new InterlockedFlag(false);

        protected ThreadedQueueBase()
        {
        }

        protected ThreadedQueueBase(bool suppressLogs)
        {
            _suppressLogs = suppressLogs;
        }

        protected void CreateThread(string name, bool background)
        {
            Thread = new Thread(ProcessQueue);
            _background = Thread.IsBackground = background;
            _name = Thread.Name = name;
        }

        public void Start()
        {
            // A started thread cannot be restarted, so it is stopped, ignoring errors, and
            // replaced.
            if ((Thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
            {
                try
                {
                    Stop();
                }
                catch
                {

                }

                CreateThread(_name, _background);
            }

            // Clears a flag left set by an earlier stop, which would otherwise end the new loop at
            // once.
            Stopping.Reset();
            Thread.Start();
        }

        public void Stop()
        {
            if (Stopping)
                return;

            SignalStop();

            // Thread.CurrentThread resolves to the static property despite the field's name; a
            // worker stopping itself skips the join, which could never finish.
            if (Thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
                Join(true);
        }

        public void Join()
        {
            Join(false);
        }

        public void Join(bool force)
        {
            string name = Thread.Name;
            Log.WriteLine(_suppressLogs ? Severity.Quiet : Severity.Verbose, "Join: #{0}", name);

            if ((Thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
            {
                if (force)
                {
                    // A forced join waits 10 s and then aborts; the second Join is unbounded and
                    // relies on the worker ending once the abort is handled.
                    if (!Thread.Join(TimeSpan.FromSeconds(10)))
                    {
                        Log.WriteLine(Severity.Warning, "Join (Forced Abort): #{0}", name);
                        Thread.Abort();

                        Thread.Join();
                    }
                }
                else
                    Thread.Join();
            }

            Log.WriteLine(_suppressLogs ? Severity.Quiet : Severity.Verbose, "Joined: #{0}", name);
        }

        public int ThreadId { get { return Thread.ManagedThreadId; } }
    }

    public class ThreadedQueueNet4<T> : ThreadedQueueBase, IThreadedQueue<T>
    {
        public bool IsBackground { get { return Thread.IsBackground; } set { Thread.IsBackground = value; } }

        public DateTime LastEnqueued { get; private set; }

        private List<HighPriorityItem> _highPriorityQueue = new List<HighPriorityItem>();
        private List<HighPriorityItem> _highPriorityOutsideQueue = new List<HighPriorityItem>();
        private readonly InterlockedCounter _highPriorityItems = new InterlockedCounter();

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

        private List<T> _queue = new List<T>();
        private List<T> _outsideQueue = new List<T>();
        private readonly AutoResetEvent _event = new AutoResetEvent(false);
        private readonly Action<T> _processItem;
        private readonly Func<bool> _isAllowed;

        public int Timeout = -1;
        public Action TimeoutAction;

        public ThreadedQueueNet4(Action<T> processItem, Func<bool> isAllowed, string name, bool suppressLogs) : base(suppressLogs)
        {
            _processItem = processItem;
            _isAllowed = isAllowed;

            CreateThread(name, true);
            LastEnqueued = DateTime.UtcNow;
        }

        public ThreadedQueueNet4(Action<T> processItem, Func<bool> isAllowed, string name) : this(processItem, isAllowed, name, false)
        {
            
        }

        public int Count { get { return _queue.Count; } }

        public int HighCount { get { return _highPriorityQueue.Count; } }

        public override void SignalStop()
        {
            if (Stopping)
                return;

            Stopping.Set();
            _event.Set();
        }

        public void Enqueue(T item)
        {
            LastEnqueued = DateTime.UtcNow;

            lock (Thread)
                _queue.Add(item);

            _event.Set();
        }

        public void EnqueueHighPriority(T item, EventWaitHandle handle)
        {
            var highPriorityItem = new HighPriorityItem(item, handle);

            lock (Thread)
                _highPriorityQueue.Add(highPriorityItem);

            // Incremented after the add, so when the worker sees a nonzero count the item is
            // already listed.
            _highPriorityItems.Increment();
            _event.Set();
        }

        void HandleHighPriorityItem(HighPriorityItem item)
        {
            _processItem(item.Item);
            // Set after processing, so a waiter resumes once the item is done; a null handle is
            // skipped.
            item.Handle?.Set();
        }

        /// <summary>
        /// Swaps the live list with its cleared spare under the lock, then runs the taken items
        /// unlocked while producers fill the new list; the refs let the swap reach the fields.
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
                // Urgent items are drained before each normal item, so one queued while item k
                // runs is handled before item k+1; in the nested pass each urgent item decrements
                // the counter instead.
                if (checkHighPriorityQueue)
                {
                    if (!_highPriorityItems.Zero)
                        DoProcessQueue(ref _highPriorityQueue, ref _highPriorityOutsideQueue, false, HandleHighPriorityItem);
                }
                else
                    _highPriorityItems.Decrement();

                try
                {
                    handleItem(item);
                }
                catch (ThreadAbortException)
                {
                    Log.WriteLine(Severity.Critical, "Threaded queue #" + Thread.Name + " aborted.");
                    Thread.ResetAbort();

                    Stopping.Set();
                    return;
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
                // WaitOne returns false after Timeout milliseconds with no signal; the idle action
                // then runs on this thread and the lists are left alone.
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

                // A refusal consumes the wake-up, so items wait for a later signal that finds the
                // callback allowing them; null means always allowed.
                if (_isAllowed == null || _isAllowed())
                {
                    DoProcessQueue(ref _queue, ref _outsideQueue, true, _processItem);

                    if (!Stopping)
                    {
                        if (!_highPriorityItems.Zero)
                            DoProcessQueue(ref _highPriorityQueue, ref _highPriorityOutsideQueue, false, HandleHighPriorityItem);
                    }
                }
            }
        }
    }
}
