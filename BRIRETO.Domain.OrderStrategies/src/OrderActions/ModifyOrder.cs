using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies.OrderActions
{
	/// <summary>Base of the steps that modify an order; tells listeners of each modify it sends.</summary>
	public abstract class ModifyOrderAction : OrderAction
	{
		public class ModifyEventArgs : EventArgs
		{
			public ModifyEventArgs(IStrategyOrder order, IOrderCommand command)
			{
				Order = order;
				Command = command;
			}

			public IStrategyOrder Order { get; }

			public IOrderCommand Command { get; }
		}

		public static event EventHandler<ModifyEventArgs> ModifySent;

		protected ModifyOrderAction(string orderName) : base(orderName)
		{
		}

		public override IEnumerable<StrategyAction> Actions => Enumerable.Empty<StrategyAction>();

		public override void SendInitialOrders(IStrategyContext context)
		{
		}

		protected void Modify(IStrategyContext context, IStrategyOrder order, IOrderDraft draft, bool activate)
		{
			var command = context.ModifyOrder(order, draft, activate);
			ModifySent?.Invoke(this, new ModifyEventArgs(order, command));
		}
	}

	/// <summary>
	/// Brings a working order to the given type, quantity and prices (those not given stay); sends
	/// nothing when they already match, unless the order is to be activated.
	/// </summary>
	public class ModifyOrder : ModifyOrderAction
	{
		private readonly OrderType? _type;
		private readonly StrategyValue<int> _qty;
		private readonly StrategyValue<double> _price;
		private readonly StrategyValue<double> _price2;
		private readonly bool _activate;

		protected ModifyOrder(string orderName, OrderType? type, StrategyValue<int> qty, StrategyValue<double> price, StrategyValue<double> price2, bool activate)
			: base(orderName)
		{
			_type = type;
			_qty = qty;
			_price = price;
			_price2 = price2;
			_activate = activate;
		}

		public ModifyOrder(string orderName, OrderType type, StrategyValue<int> qty, StrategyValue<double> price, StrategyValue<double> price2, bool activate)
			: this(orderName, (OrderType?)type, qty, price, price2, activate)
		{
		}

		public ModifyOrder(string orderName, StrategyValue<int> qty, bool activate = false)
			: this(orderName, null, qty, null, null, activate)
		{
		}

		public ModifyOrder(string orderName, StrategyValue<int> qty, StrategyValue<double> price)
			: this(orderName, null, qty, price, null, false)
		{
		}

		public ModifyOrder(string orderName, StrategyValue<double> price, StrategyValue<double> price2)
			: this(orderName, null, null, price, price2, false)
		{
		}

		protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder order)
		{
			if (order == null || order.IsFinalState)
				return;
			var qty = _qty?.Get(context);
			if (qty <= 0)
				return;
			var price = _price?.Get(context);
			var price2 = _price2?.Get(context);
			if (!_activate
				&& (_type ?? order.Type) == order.Type
				&& (qty ?? order.Quantity) == order.Quantity
				&& GFTools.EqualDouble(price ?? order.Price, order.Price)
				&& GFTools.EqualDouble(price2 ?? order.Price2, order.Price2))
				return;
			Modify(context, order, order.CreateDraft(context.StrategyID, OrderName, false, null, qty, _type, price, price2), _activate);
		}
	}

	public class ModifyOrderPrice : ModifyOrder
	{
		public ModifyOrderPrice(string orderName, StrategyValue<double> price)
			: base(orderName, null, null, price, null, false)
		{
		}
	}

	/// <summary>
	/// One-cancels-other that keeps quantities: when the first order fills, the other's working
	/// quantity is cut to what the first still has working, and the other is cancelled when nothing is left.
	/// </summary>
	public class KeepQtyOCO : ModifyOrderAction
	{
		private readonly string _filledOrderName;

		public KeepQtyOCO(string filledOrderName, string otherOrderName) : base(otherOrderName)
		{
			_filledOrderName = filledOrderName;
		}

		protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder other)
		{
			var filled = context[_filledOrderName];
			if (filled == null || other == null || other.IsFinalState)
				return;
			var left = filled.Quantity - filled.FilledQuantity;
			if (left <= 0)
				context.CancelOrder(other);
			else if (other.Quantity - other.FilledQuantity > left)
				Modify(context, other, other.CreateDraft(context.StrategyID, OrderName, quantity: other.FilledQuantity + left), false);
		}
	}

	public class CancelOrder : OrderAction
	{
		public CancelOrder(string orderName) : base(orderName)
		{
		}

		public override IEnumerable<StrategyAction> Actions => Enumerable.Empty<StrategyAction>();

		public override void SendInitialOrders(IStrategyContext context)
		{
		}

		protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder order)
		{
			if (order != null && !order.IsFinalState)
				context.CancelOrder(order);
		}
	}
}
