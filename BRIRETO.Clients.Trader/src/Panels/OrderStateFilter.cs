/*
 * Passes visible orders whose current state equals the state given at construction; hidden items
 * always fail. The completed-orders panel adds such filters for Cancelled and Rejected.
 */
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Clients.Trader.Panels
{
	internal class OrderStateFilter : Filter<AbstractOrderListItem>
	{
		private readonly OrderState _orderState;

		public OrderStateFilter(OrderState orderState)
		{
			this._orderState = orderState;
		}

        public override bool Test(AbstractOrderListItem item)
        {
            return item.IsVisible && item.CurrentState == _orderState;
        }
    }
}
