/*
 * Queues list events and drains them on the InvokeControl's thread through BeginInvoke. The queue
 * collapses into one Reset from the lowest index when a non-Change event arrives, a Reset is
 * pending, or the queue reaches its limit.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using BRIRETO.Utils.Interlocked;

namespace BRIRETO.WinForms.ExtList.ListEventActions {
	public class OptimizedListEventActionDispatcher<T> : ListEventActionDispatcher<T> {
		/// <summary>
		/// The default limit is 1000 queued events.
		/// </summary>
		public OptimizedListEventActionDispatcher() : this(1000) {}
		private readonly InterlockedFlag _processingFlag = new InterlockedFlag(false);

		public OptimizedListEventActionDispatcher(int maxChangeEventQueue) {
			_maxChangeEventQueue = maxChangeEventQueue;
			_pendingEvents = new ConcurrentQueue<ListEventArgs<T>>();
		}

		public override void DispatchListChangedEvent(Action<ListEventArgs<T>> action, ListEventArgs<T> newEvent) {
			var firstEvent = _pendingEvents.TryPeek(out var pendingEvent);
			// A pending Reset at or below the new index already covers it, so the event is
			// dropped.
			if (firstEvent && pendingEvent.ActionType == ListActionType.Reset && pendingEvent.Index <= newEvent.Index) {
				return;
			}
			// For example, with Changes queued at 5 and 8, a new Insert at 3 replaces the queue
			// with a single Reset from 3. An empty queue always just enqueues.
			if (firstEvent && (newEvent.ActionType != ListActionType.Change || pendingEvent.ActionType == ListActionType.Reset || _pendingEvents.Count >= _maxChangeEventQueue)) {
				var minIndex = newEvent.Index;
				foreach (var queued in _pendingEvents) {
					minIndex = Math.Min(minIndex, queued.Index);
				}
				var resetEvent = new ListEventArgs<T>(minIndex);
				_pendingEvents = new ConcurrentQueue<ListEventArgs<T>>(resetEvent.Yield());
			} else {
				_pendingEvents.Enqueue(newEvent);
			}
			// The flag is set only while a drain runs. The outer loop re-checks after Reset so
			// events added between the last dequeue and the Reset still get handled.
			if (!_processingFlag.Value) {
				Singleton<Controls.InvokeControl>.Instance.BeginInvoke(new MethodInvoker(delegate {
					do {
						_processingFlag.Set();
						while (_pendingEvents.TryDequeue(out var args)) {
							action(args);
						}
						_processingFlag.Reset();
					} while (!_pendingEvents.IsEmpty);
				}));
			}
		}

		private readonly int _maxChangeEventQueue;
		private ConcurrentQueue<ListEventArgs<T>> _pendingEvents;
	}
}
