/*
 * Typed collection of order status event arguments that adds and tests membership directly on the
 * inherited List.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	public class OrderStatusEventCollection : NTCollectionBaseT<OrderStatusEventArgs>
	{
		public OrderStatusEventCollection()
		{
		}

		public void Add(OrderStatusEventArgs value)
		{
			List.Add(value);
		}

		public bool Contains(OrderStatusEventArgs value)
		{
			return List.Contains(value);
		}
	}
}
