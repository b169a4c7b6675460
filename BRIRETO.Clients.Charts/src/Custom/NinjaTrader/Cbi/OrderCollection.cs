/*
 * Typed collection of orders with lookups by order id, optionally searching each order's History,
 * and by token; each lookup hands a predicate to the inherited FindBy.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	public class OrderCollection : NTCollectionT<Order>
	{
		public OrderCollection()
		{
		}

		public int Filled
		{
			get { return 0; }
		}

		public int OutstandingQuantity
		{
			get { return 0; }
		}

		public PositionCollection Positions
		{
			get { return null; }
		}

		public Order FindByOrderId(string orderId)
		{
			return FindBy(order => orderId == order.OrderId);
		}

		/// <summary>
		/// With scanHistory true, an order also matches when any History entry carries the id, and
		/// the owning order is what is matched.
		/// </summary>
		public Order FindByOrderId(string orderId, bool scanHistory)
		{
			return FindBy(order =>
			{
				if (order.OrderId == orderId)
					return true;
				if (scanHistory && order.History != null)
				{
					for (int i = 0; i < order.History.Count; i++)
					{
						if (((Order)order.History[i]).OrderId == orderId)
							return true;
					}
				}
				return false;
			});
		}

		public Order FindByToken(string token)
		{
			return FindBy(order => token == order.Token);
		}
	}
}
