using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
	/// <summary>Runs its actions on each new fill of the order, until the order is filled or ends.</summary>
	public class OrderFill : OrderCondition
	{
		private int _firedQty;

		public OrderFill(string orderName, params StrategyAction[] actions) : base(orderName, actions)
		{
		}

		private void FireOnNewFill(IStrategyContext context, IStrategyOrder order)
		{
			if (order.FilledQuantity <= _firedQty)
				return;
			_firedQty = order.FilledQuantity;
			Fire(context);
		}

		protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
		{
			FireOnNewFill(context, order);
			return order.IsFinalState;
		}

		protected override bool OrderFilled(IStrategyContext context, IStrategyOrder order)
		{
			FireOnNewFill(context, order);
			return order.IsFinalState || order.FilledQuantity >= order.Quantity;
		}
	}

	/// <summary>Runs its actions once, when the order is completely filled; stops when it ends otherwise.</summary>
	public class OrderCompleted : OrderCondition
	{
		private bool _fired;

		public OrderCompleted(string orderName, params StrategyAction[] actions) : base(orderName, actions)
		{
		}

		private bool Check(IStrategyContext context, IStrategyOrder order)
		{
			if (_fired)
				return true;
			if (order.State == OrderState.Completed || order.Quantity > 0 && order.FilledQuantity >= order.Quantity)
			{
				_fired = true;
				Fire(context);
				return true;
			}
			return order.IsFinalState;
		}

		protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order) => Check(context, order);

		protected override bool OrderFilled(IStrategyContext context, IStrategyOrder order) => Check(context, order);
	}

	/// <summary>Runs its actions once the order has no command pending (at once when it has none or is gone).</summary>
	public class QueuedOrder : OrderCondition
	{
		public QueuedOrder(string orderName, params StrategyAction[] actions) : base(orderName, actions)
		{
		}

		public override void Execute(IStrategyContext context)
		{
			var order = context[OrderName];
			if (order == null || !order.HasPendingCommands)
			{
				Fire(context);
				return;
			}
			base.Execute(context);
		}

		protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
		{
			if (order.HasPendingCommands)
				return false;
			Fire(context);
			return true;
		}
	}
}
