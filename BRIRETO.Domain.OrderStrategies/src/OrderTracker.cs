/*
 * Watches one named order through the context's reload, state, command and fill events, passing
 * each to the Changed or Filled callback. When a callback returns true, the tracker unsubscribes
 * from all four events and runs Stopped. The order is looked up by name on every access, so events
 * for any other order are ignored.
 */
namespace BRIRETO.Domain.OrderStrategies
{
	public class OrderTracker: ConditionTracker
	{
		public delegate bool OrderEvent(IStrategyContext context, IStrategyOrder order);

		protected readonly string OrderName;


		public OrderEvent Stopped { get; }

		public OrderEvent Changed { get; }

		public OrderEvent Filled { get; }

		public OrderTracker(IStrategyContext context, string orderName,
			OrderEvent changed = null, OrderEvent filled = null, OrderEvent stopped = null) : base(context)
		{
			OrderName = orderName;
			Changed = changed;
			Filled = filled;
			Stopped = stopped;
			Context.OrderReloaded += OrderReloaded;
			Context.OrderStateChanged += OrderStateChanged;
			Context.OrderCommandUpdated += OrderCommandUpdated;
			Context.OrderFilled += OrderFilled;
			//update order state
			OrderCommandUpdated(this, new OrderCommandUpdatedEventArgs(Order, null, null));
		}

		protected IStrategyOrder Order => Context[OrderName];

		private void OrderReloaded(object sender, OrderEventArgs e)
		{
			if (Order != e.Order || Order == null)
				return;
			// A reload always checks Changed and checks Filled only when some quantity is filled;
			// either one returning true stops the tracker.
			var stop = Changed != null && Order != null && Changed(Context, Order);
			if (Order != null && Order.FilledQuantity > 0)
				stop |= Filled != null && Filled(Context, Order);
			if (stop)
				Stop();
		}

		private void OrderCommandUpdated(object sender, OrderCommandUpdatedEventArgs e)
		{
			if (Order != e.Order || Order == null)
				return;
			// The callback runs while the order's lock is held.
			using (e.Order.Lock(true))
				if (Changed != null && Changed(Context, e.Order))
					Stop();
		}

		private void OrderFilled(object sender, OrderFilledEventArgs e)
		{
			if (Order != e.Order || Order == null)
				return;
			using (e.Order.Lock(true))
				if (Filled != null && Filled(Context, e.Order))
					Stop();
		}


		private void OrderStateChanged(object sender, OrderEventArgs e)
		{
			if (Order != e.Order || Order == null)
				return;
			using (e.Order.Lock(true))
				if (Changed != null && Changed(Context, e.Order))
					Stop();
		}

		public override void Stop()
		{
			Context.OrderFilled -= OrderFilled;
			Context.OrderCommandUpdated -= OrderCommandUpdated;
			Context.OrderStateChanged -= OrderStateChanged;
			Context.OrderReloaded -= OrderReloaded;

			// The order is read once, so the same instance is locked and passed to Stopped.
			var order = Order;
			using (order.Lock(true))
				Stopped?.Invoke(Context, order);
		}
	}
}
