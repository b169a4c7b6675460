using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Orders;


namespace BRIRETO.Api.Impl.Orders
{
	internal class UpdateOrderLinks : IUpdateOrderLinks
	{
		private readonly IApiLog _log;
		private readonly IOrders _orders;

		public UpdateOrderLinks(IOrders orders, IApiLog log)
		{
			_orders = orders;
			_log = log;
		}

		public void UpdateParent(Order order, int parentOrderID)
		{
			// Note: Currently, there are two ways of parent order update. First with the whole object 
			// and second with objectID. It is necessary for ObjectID to await arrival of referenced object which is not
			// implemented yet.
			_orders.Get(OrderID.Create(parentOrderID))
				.Match(
					parent => { UpdateParent(order, parent); },
					() => { _log.LogCore($"Parent order {parentOrderID} not found for leg {order.ID}"); }
				);
		}

		public void UpdateParent(Order child, Order parent)
		{
			parent.Linked = child;
			child.Parent = parent;
			child.OCO.IfSome(o =>
			{
				o.OCO = child;
				o.Parent = parent;
			});
		}

		public void UpdateOco(Order order, int firstOrderID)
		{
			// Again: Currently, there are two ways of parent order update. First with the whole object 
			// and second with objectID. It is necessary for ObjectID to await arrival of referenced object which is not
			// implemented yet.
			_orders.Get(OrderID.Create(firstOrderID))
				.Match(
					first => { UpdateOco(first, order); },
					() => { _log.LogCore($"OCO pair {firstOrderID} not found for order {order.ID}"); }
				);
		}

		public void UpdateOco(Order first, Order second)
		{
			second.OCO = first;
			first.OCO = second;
			first.Parent.IfSome(firstParent => { second.Parent = firstParent; });
			second.Parent.IfSome(secondParent => { first.Parent = secondParent; });

		}
	}
}
