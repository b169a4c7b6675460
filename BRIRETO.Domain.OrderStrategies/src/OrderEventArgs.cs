/*
 * Event data for order events: the order involved and, for fills, the fill that occurred.
 */
using System;

namespace BRIRETO.Domain.OrderStrategies
{
	public class OrderEventArgs: EventArgs
	{
		public OrderEventArgs(IStrategyOrder order)
		{
			Order = order;
		}

		public IStrategyOrder Order { get; }
	}

	public class OrderFilledEventArgs : OrderEventArgs
	{
		public OrderFilledEventArgs(IStrategyOrder order, IFill fill): base(order)
		{
			Fill = fill;
		}

		public IFill Fill { get; }
	}
}
