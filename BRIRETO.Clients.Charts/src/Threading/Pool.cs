/*
 * Schedules chart recalculation tasks and their dependents, either inline on the caller's thread
 * or on background queues. The shared instance is built on first access from ChartConfig. With
 * multithreading it is a MixedPool that runs Auto tasks inline and hands other tasks to a
 * MultiQueuePool; without it, it is a NoThreadingPool. Tasks must be prepared, meaning cloned,
 * before they run, and Prepare picks the clone kind to match where the task will run. PostMessage
 * sends actions through an InvokeControl.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms.Controls;
using BRIRETO.Utils;

namespace BRIRETO.Clients.Charts.Threading
{
    internal abstract class Pool
    {
        private const bool ENABLED = true;

        private static Pool _instance;

        private readonly InvokeControl _syncControl = new InvokeControl();

        public static Pool Instance => _instance ?? (_instance = CreateChartThreadManager());

        private static Pool CreateChartThreadManager()
        {
            var config = ChartConfig.Instance;
            // Auto mode picks multithreading only when there is more than one processor; for
            // example, a ProcessorCount of 1 gives NoThreadingPool.
            var useMultithreading = config.ChartExecutionMode == ChartExecutionMode.MultiThreading;

            if (config.ChartExecutionMode == ChartExecutionMode.Auto)
                useMultithreading = Environment.ProcessorCount > 1;

            if (useMultithreading)
                return new MixedPool(new MultiQueuePool());

            return new NoThreadingPool();
        }

        /// <summary>
        /// Stops the current pool and clears it, so the next Instance access builds a new pool from
        /// the current config.
        /// </summary>
        public static void Reset()
        {
            if (_instance == null) return;

            _instance.Stop();
            _instance = null;
        }

        protected abstract void Add(Task task, int key);

        /// <summary>
        /// The key is the task ID, so tasks on the same master series share a key and therefore a
        /// queue in the multi-queue pool.
        /// </summary>
        protected void Add(Task task)
        {
            Add(task, task.ID);
        }

        public void Add(IEnumerable<Task> tasks)
        {
            Add(tasks, tasks);
        }

        /// <summary>
        /// Every task is prepared before the first is added, because adding may start execution at
        /// once, either inline or on a queue.
        /// </summary>
        public void Add(IEnumerable<Task> prepareTasks, IEnumerable<Task> tasks)
        {
            foreach (var task in prepareTasks) Prepare(task);
            foreach (var task in tasks) Add(task);
        }

        /// <summary>
        /// Does nothing by default; only the queue-based pools drop state for a key.
        /// </summary>
        public virtual void CleanupKey(int key)
        { }

        protected virtual void Stop()
        { }

        protected virtual void Prepare(Task task)
        {
            task.Prepare(ChartExecutionMode.SingleThreading);
        }

        #region NoThreadingPool

        private class NoThreadingPool : Pool
        {
            /// <summary>
            /// Runs the task synchronously on the calling thread, and the key is ignored.
            /// </summary>
            protected override void Add(Task task, int key)
            { Execute(task); }

            /// <summary>
            /// Depth-first: the task runs, then each dependent's whole subtree runs in list order.
            /// </summary>
            protected virtual void Execute(Task task)
            {
                task.Execute();
                foreach (var dependent in task.Dependents)
                    Execute(dependent);
            }
        }

        #endregion
#region SingleQueuePool

        /// <summary>
        /// Sends every task to one shared background queue, whose worker runs the inherited
        /// depth-first Execute. Prepare uses MultiThreading mode here.
        /// </summary>
        private class SingleQueuePool : NoThreadingPool
        {
            private ThreadedQueue<Task> _queue;

            /// <summary>
            /// Creates and starts the queue on first use, whatever the key.
            /// </summary>
            protected virtual ThreadedQueue<Task> GetQueue(int key)
            {
                if (_queue == null)
                {
                    _queue = new ThreadedQueue<Task>(Execute, name:"Single Queue Pool");
                    _queue.Start();
                }

                return _queue;
            }

            protected override void Add(Task task, int key)
            {
                GetQueue(key).Enqueue(task);
            }

            protected override void Prepare(Task task)
            {
                task.Prepare(ChartExecutionMode.MultiThreading);
            }

            protected override void Stop()
            {
                _queue?.Stop();
            }
        }

#endregion
#region MultiQueuePool

    	/// <summary>
    	/// Pairs a task with an event that is set once the task and all of its dependents have
    	/// finished.
    	/// </summary>
    	private class MultiQueuePoolItem
    	{
    		public ManualResetEvent IsStopped { get; }
            public Task Task { get; }

            public MultiQueuePoolItem(Task task)
            {
                IsStopped = new ManualResetEvent(false);
                Task = task;
            }
        }

        /// <summary>
        /// Keeps one started ThreadedQueue per key, so tasks with the same key go through the same
        /// queue.
        /// </summary>
        private class MultiQueuePool : SingleQueuePool
        {
            private Dictionary<int, ThreadedQueue<Task>> _index;

            protected override ThreadedQueue<Task> GetQueue(int key)
            {
                if (_index == null)
                    _index = new Dictionary<int, ThreadedQueue<Task>>();

                ThreadedQueue<Task> result;
                if (!_index.TryGetValue(key, out result))
                {
                    result = new ThreadedQueue<Task>(Execute, name:"Multi Queue Pool");
                    result.Start();

                    _index[key] = result;
                }

                return result;
            }

			/// <summary>
			/// Wraps a queued task so nested runs can signal completion; the event is closed only
			/// after the whole subtree has finished.
			/// </summary>
			protected override void Execute(Task task)
            {
                var item = new MultiQueuePoolItem(task);
                Execute(item);
                item.IsStopped.Close();
            }

            private void ExecuteInternal(object task)
			{
				Execute((MultiQueuePoolItem)task);
            }

            private void Execute(MultiQueuePoolItem item)
            {
                var task = item.Task;
                var isStopped = item.IsStopped;

                item.Task.Execute();

                // One wait handle is needed for each dependent except the first, which runs on
                // this thread. For example, 3 dependents give 2 handles.
                var items = task.Dependents.Count > 1 ? new WaitHandle[task.Dependents.Count - 1] : null;
                
                var enumerator = task.Dependents.GetEnumerator();
                if(enumerator.MoveNext())
                {
					var first = enumerator.Current;

					int itemIndex = -1;
					while (enumerator.MoveNext())
					{
		                var dependent = new MultiQueuePoolItem(enumerator.Current);
		                ThreadPool.QueueUserWorkItem(ExecuteInternal, dependent);
		                items[++itemIndex] = dependent.IsStopped;
					}

					// The first dependent runs here, after the others are queued, so all of them
					// can proceed together.
					Execute(first);

					if (items != null)
					{
			            // Blocks until every queued dependent subtree has set its event; only then
			            // are the handles closed.
			            WaitHandle.WaitAll(items);
			            foreach (var waitHandle in items)
			                waitHandle.Close();
					}
                }

                // Signals a parent that may be waiting on this item in WaitAll.
                isStopped.Set();
            }

            /// <summary>
            /// Stops and forgets the queue for the key; a later task with that key gets a new
            /// queue.
            /// </summary>
            public override void CleanupKey(int key)
            {
                if (_index == null) return;

                ThreadedQueue<Task> queue;
                if (_index.TryGetValue(key, out queue))
                {
                    queue.Stop();
                    _index.Remove(key);
                }
            }

            /// <summary>
            /// Stops every keyed queue and empties the index.
            /// </summary>
            protected override void Stop()
            {
                base.Stop();
                if (_index == null) return;

                foreach (var threadedQueue in _index.Values)
                    threadedQueue.Stop();
                _index.Clear();
            }
        }
#endregion
#region MixedPool

        private class MixedPool : NoThreadingPool
        {
            private readonly Pool _defaultPool;

            public MixedPool(Pool defaultPool)
            {
                _defaultPool = defaultPool;
            }

            /// <summary>
            /// An Auto task runs inline. Its dependents that are not Auto go to the default pool
            /// under their own IDs, and its Auto dependents recurse inline. A task that is not Auto
            /// goes whole to the default pool, which runs its dependents there.
            /// </summary>
            protected override void Execute(Task task)
            {
                if (task.PreferredExecutionMode == ChartExecutionMode.Auto)
                {
                    task.Execute();

                    foreach (var dependent in task.GetDependents(dep => dep.PreferredExecutionMode != ChartExecutionMode.Auto))
                        _defaultPool.Add(dependent);

                    foreach (var dependent in task.GetDependents(dep => dep.PreferredExecutionMode == ChartExecutionMode.Auto))
                        Execute(dependent);
                }
                else
                    _defaultPool.Add(task);
            }

            public override void CleanupKey(int key)
            {
                _defaultPool.CleanupKey(key);
            }

            /// <summary>
            /// Auto tasks are prepared in SingleThreading mode because they run inline; other tasks
            /// use the default pool's Prepare, which uses MultiThreading mode.
            /// </summary>
            protected override void Prepare(Task task)
            {
                if (task.PreferredExecutionMode == ChartExecutionMode.Auto)
                    base.Prepare(task);
                else
                    _defaultPool.Prepare(task);
            }

            protected override void Stop()
            {
                _defaultPool.Stop();
            }
        }
#endregion

        /// <summary>
        /// BeginInvoke returns without waiting for the action to run.
        /// </summary>
        public void PostMessage(Action message)
        {
            _syncControl.BeginInvoke(message);
        }
    }
}
