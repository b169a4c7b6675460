/*
 * Adds price tracking for the order's contract to order tracking. Futures and forex subscribe to
 * ticks, other kinds to quotes, and each price for this subscription goes to PriceChanged under
 * the order lock. A true result stops the tracker: Stop cancels the market data subscription
 * first, then the base removes the order event handlers.
 */
using System;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
	public delegate bool PriceEvent(IStrategyContext context, double price);

	public class PriceTracker: OrderTracker
	{
		public PriceTracker(IStrategyContext context, string orderName,
			OrderEvent changed, OrderEvent filled, OrderEvent stopped, PriceEvent priceChanged): this(context, context[orderName]?.Contract, orderName, changed, filled, stopped, priceChanged)
		{
		}

		public PriceTracker(IStrategyContext context, IContract contract, string orderName, OrderEvent changed, OrderEvent filled, OrderEvent stopped, PriceEvent priceChanged)
		 : base(context, orderName, changed, filled, stopped)
		{
			// With no contract, for example when the order is not found, only order events are
			// tracked and no price subscription or handler is set up.
			if (contract == null)
				return;
			PriceChanged += priceChanged;
			_useTicks = contract.ContractKind == ContractKind.Future || contract.ContractKind == ContractKind.Forex;
			_subscriptionKey = Subscribe(contract.Key);
		}

    	public event PriceEvent PriceChanged;

		readonly bool _useTicks;
		readonly SubscriptionKey _subscriptionKey;

		private SubscriptionKey Subscribe(IContractKey contractKey)
		{
			if (_useTicks)
			{
				Context.TicksReceived += TicksReceived;
				return Context.SubscribeTicks(contractKey);
			}
			Context.PriceReceived += PriceReceived;
			return Context.SubscribePrice(contractKey);
		}

		private void Unsubscribe()
		{
			Context.Unsubscribe(_subscriptionKey);
			if (_useTicks)
				Context.TicksReceived -= TicksReceived;
			else Context.PriceReceived -= PriceReceived;
		}

		private void RaisePriceChanged(double price)
		{
			var order = Order;
			if (order == null)
				return;
			using (order.Lock(true))
				if (PriceChanged != null && PriceChanged(Context, price))
					Stop();
		}

		private void TicksReceived(object sender, TicksReceivedEventArgs e)
		{
			// The handlers receive deliveries for every subscription on the context, so other keys
			// are skipped.
			if (!_subscriptionKey.Equals(e.SubscriptionKey))
				return;
			foreach (var t in e.Ticks)
				RaisePriceChanged(t.Price);
		}

		private void PriceReceived(object sender, PriceReceivedEventArgs e)
		{
			if (!_subscriptionKey.Equals(e.SubscriptionKey))
				return;
			// Quotes with no last price are ignored.
			if (e.Price.LastPrice.HasValue)
				RaisePriceChanged(e.Price.LastPrice.Value);
		}


		public override void Stop()
		{
			Unsubscribe();
			base.Stop();
		}
	}
}
