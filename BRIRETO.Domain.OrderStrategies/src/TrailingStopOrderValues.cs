/*
 * Derives the follow-up order type and flags from stop and trailing stop orders: stop and trailing
 * stop loss become market, stop limit and trailing stop limit become limit. Any other order type
 * throws.
 */
using System;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
	public class StopOrderType : OrderValue<OrderType>
	{
		public StopOrderType(string orderName) : base(orderName)
		{
		}

		public override OrderType Get(IStrategyOrder order)
		{
			if (order.Type == OrderType.Stop)
				return OrderType.Market;
			if (order.Type == OrderType.StopLimit)
				return OrderType.Limit;
			throw new Exception("Invalid order type");
		}
	}

	public class TrailingStopOrderType : OrderValue<OrderType>
	{
		public TrailingStopOrderType(string orderName) : base(orderName)
		{
		}

		public override OrderType Get(IStrategyOrder order)
		{
			if (order.Type == OrderType.TrailingStopLoss)
				return OrderType.Market;
			if (order.Type == OrderType.TrailingStopLimit)
				return OrderType.Limit;
			throw new Exception("Invalid order type");
		}
	}

	public class TrailingStopOrderFlags : OrderValue<OrderFlags>
	{
		public TrailingStopOrderFlags(string orderName) : base(orderName)
		{
		}

		public override OrderFlags Get(IStrategyOrder order)
		{
			if (order.Type == OrderType.TrailingStopLoss)
			{
				var flags = order.GetActiveVersion().Flags;
				// A trailing stop loss whose flags are exactly GTC gets None; any other
				// combination, including GTC with other bits, is kept.
				if (flags == OrderFlags.GTC)
					return OrderFlags.None;
				return flags;
			}
			if (order.Type == OrderType.TrailingStopLimit)
				return order.GetActiveVersion().Flags;
			throw new Exception("Invalid order type");
		}
	}
}
