/*
 * Calls the handler at once on the calling thread for every event, with no queuing or merging.
 */
using System;

namespace BRIRETO.WinForms.ExtList.ListEventActions {
	public class NormalListEventActionDispatcher<T> : ListEventActionDispatcher<T> {
		public override void DispatchListChangedEvent(Action<ListEventArgs<T>> action, ListEventArgs<T> newEvent) {
			action(newEvent);
		}
	}
}
