/*
 * Defines conditions that watch one named order. The first Execute builds a tracker through
 * CreateTracker, and the tracker then calls the OrderChanged, OrderFilled and Stopped hooks as
 * order events arrive. The base hooks report no change and no fill, and Stopped returns true.
 * OrderCommandUpdatedEventArgs adds the command and version to the order for command-update
 * events.
 */
using System;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
	public class OrderCommandUpdatedEventArgs: OrderEventArgs
	{
		public OrderCommandUpdatedEventArgs(IStrategyOrder order, IOrderCommand command, IOrderVersion version):base(order)
		{
			Command = command;
			Version = version;
		}

		public IOrderCommand Command { get; }

		public IOrderVersion Version { get; }
	}

	public abstract class OrderCondition<TTracker> : StrategyCondition
		where TTracker : ConditionTracker
	{
		protected readonly string OrderName;

		protected TTracker Tracker;

		protected abstract TTracker CreateTracker(IStrategyContext context);

		protected OrderCondition(string orderName, params StrategyAction[] actions) : base(actions)
		{
			OrderName = orderName;
		}

		public override void Execute(IStrategyContext context)
		{
			// The tracker is created only once, so repeated Execute calls do not add duplicate
			// event subscriptions.
			if (Tracker == null)
				Tracker = CreateTracker(context);
		}

		protected virtual bool OrderChanged(IStrategyContext context, IStrategyOrder order)
		{
			return false;
		}

		protected virtual bool OrderFilled(IStrategyContext context, IStrategyOrder order)
		{
			return false;
		}

		protected virtual bool Stopped(IStrategyContext context, IStrategyOrder order)
		{
			return true;
		}

		public override string ToString()
		{
			return $"Condition {GetType().Name} {OrderName}";
		}
	}



	public class OrderCondition: OrderCondition<OrderTracker>
	{
		public OrderCondition(string orderName, params StrategyAction[] actions) : base(orderName, actions)
		{
		}

		protected override OrderTracker CreateTracker(IStrategyContext context)
		{
			// The hooks are passed as delegates, so a subclass's overrides are what the tracker
			// calls.
			return new OrderTracker(context, OrderName, OrderChanged, OrderFilled, Stopped);
		}
	}
}
