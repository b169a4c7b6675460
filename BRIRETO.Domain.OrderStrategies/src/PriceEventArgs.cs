/*
 * Event data for market data: the subscription key tells handlers which subscription produced a
 * quote or a batch of ticks, so they can filter by it.
 */
using System;

namespace BRIRETO.Domain.OrderStrategies
{
	public class PriceReceivedEventArgs : EventArgs
	{
		public PriceReceivedEventArgs(SubscriptionKey subscriptionKey, IQuote price)
		{
			SubscriptionKey = subscriptionKey;
			Price = price;
		}

		public SubscriptionKey SubscriptionKey { get; }

		public IQuote Price { get; }
	}

	public class TicksReceivedEventArgs : EventArgs
	{
		public TicksReceivedEventArgs(SubscriptionKey subscriptionKey, ITick[] ticks)
		{
			SubscriptionKey = subscriptionKey;
			Ticks = ticks;
		}

		public SubscriptionKey SubscriptionKey { get; }

		public ITick[] Ticks { get; }
	}
}
