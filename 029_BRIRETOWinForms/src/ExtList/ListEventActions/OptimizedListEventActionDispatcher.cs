using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using BRIRETO.Utils.Interlocked;

namespace BRIRETO.WinForms.ExtList.ListEventActions {
	public class OptimizedListEventActionDispatcher<T> : ListEventActionDispatcher<T> {
		public OptimizedListEventActionDispatcher() : this(1000) {}
		private readonly InterlockedFlag _processingFlag = new InterlockedFlag(false);

		public OptimizedListEventActionDispatcher(int maxChangeEventQueue) {
			_maxChangeEventQueue = maxChangeEventQueue;
			_pendingEvents = new ConcurrentQueue<ListEventArgs<T>>();
		}

		public override void DispatchListChangedEvent(Action<ListEventArgs<T>> action, ListEventArgs<T> newEvent) {
			var firstEvent = _pendingEvents.TryPeek(out var pendingEvent);
			if (firstEvent && pendingEvent.ActionType == ListActionType.Reset) {
				return;
			}
			if (firstEvent && (newEvent.ActionType != ListActionType.Change || _pendingEvents.Count >= _maxChangeEventQueue)) {
				var resetEvent = new ListEventArgs<T>(Math.Min(pendingEvent.Index, newEvent.Index));
				_pendingEvents = new ConcurrentQueue<ListEventArgs<T>>(resetEvent.Yield());
			} else {
				_pendingEvents.Enqueue(newEvent);
			}
			if (!_processingFlag.Value) {
				Singleton<Controls.InvokeControl>.Instance.BeginInvoke(new MethodInvoker(delegate {
					_processingFlag.Set();
					while (_pendingEvents.TryDequeue(out var args)) {
						action(args);
					}
					_processingFlag.Reset();
				}));
			}
		}

		private readonly int _maxChangeEventQueue;
		private ConcurrentQueue<ListEventArgs<T>> _pendingEvents;
	}
}
