/*
 * Links child orders to a root order. Each child ID is looked up in orders, and a found child is
 * added once to the root's ABChildren map, marked read-only and pointed back at the root. A
 * missing ID goes to onChildNotFound. If the root has no ABChildren map, onNonWashAccount runs
 * once for each found child.
 */
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Orders;
using LanguageExt;
using System;
using System.Collections.Generic;
using static BRIRETO.EnumerableTExtensions;

namespace BRIRETO.Api.Impl.Allocation
{
	internal static class AssignABOrderLinks
	{
		public static void Assign(
			IOrders orders,
			Order rootOrder,
			IReadOnlyList<OrderID> childOrderIDs,
			Action<OrderID> onChildNotFound,
			Action onNonWashAccount)
		{
			childOrderIDs.ForEach(
				(OrderID id) =>
				{
					orders.Get(id).Match(
						(Order childOrder) =>
							rootOrder.ABChildren.Match(
								(IDictionary<OrderID, Order> children) =>
									{
										// The ContainsKey guard lets a repeated ID be skipped
										// instead of making Add throw.
										if (!children.ContainsKey(childOrder.ID))
										{
											children.Add(childOrder.ID, childOrder);
										}

										childOrder.IsReadOnly = true;
										childOrder.ABParent = rootOrder;
									},
							onNonWashAccount),
						() =>
						{
							onChildNotFound(id);
						});
				});
		}
	}
}
