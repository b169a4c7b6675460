/*
 * Holds traced orders, exposes list-change events, finds an order's index through a temporary
 * TracedOrder compared by ID, and removes items that are no longer working.
 */
using BRIRETO.Api.Orders;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.Charts.TradeMode
{
	public class TracedOrderList : BaseExtList<TracedOrder>
	{
		internal void RaiseListChanged(BaseExtList<TracedOrder> sender, BRIRETO.WinForms.ExtList.ListEventActions.ListEventArgs<TracedOrder> args)
		{
			base.RaiseListChanged(args);
		}

		internal void RaiseListChanged()
		{
			base.RaiseListChanged();
		}

		public int IndexOf(IOrder order)
		{
			return IndexOf(new TracedOrder(null, order));
		}

		public void CleanNonWorking()
		{
			// Walks backward so that removals don't shift unvisited items.
			for (int i = Count - 1; i >= 0; i--)
				if (!this[i].IsWorking)
					RemoveAt(i);
		}
	}
}
