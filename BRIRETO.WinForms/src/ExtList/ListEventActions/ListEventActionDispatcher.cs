/*
 * Strategy for passing list-change events to a handler. CreateDefault returns the queuing
 * dispatcher when UIGlobal.OptimizedEvents is set and the direct one otherwise.
 */
using System;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ExtList.ListEventActions {
	public abstract class ListEventActionDispatcher<T> {
		public abstract void DispatchListChangedEvent(Action<ListEventArgs<T>> action, ListEventArgs<T> newEvent);

		internal static ListEventActionDispatcher<T> CreateDefault() {
            if (!UIGlobal.OptimizedEvents) return new NormalListEventActionDispatcher<T>();
            return new OptimizedListEventActionDispatcher<T>();
		}
	}
}
