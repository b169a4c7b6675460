using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
	/// <summary>
	/// Places one order that follows the fills of its reference order: sent (or activated) when the
	/// reference fills, its quantity and prices kept up to date on later fills and changes.
	/// </summary>
	public class SendSingleOrder : SendDependentOrder
	{
		protected readonly OrderSide Side;
		protected readonly StrategyValue<int> Qty;
		protected readonly OrderType Type;
		protected readonly StrategyValue<double> Price;
		protected readonly StrategyValue<double> Price2;

		public SendSingleOrder(string orderName, string reference, OrderSide side, StrategyValue<int> qty, OrderType type, StrategyValue<double> price, StrategyValue<double> price2, params StrategyAction[] actions)
			: base(orderName, reference, actions)
		{
			Side = side;
			Qty = qty;
			Type = type;
			Price = price;
			Price2 = price2;
		}

		protected virtual IOrderDraft CreateDraft(IStrategyContext context)
		{
			return context[Reference].CreateDraft(context.StrategyID, OrderName, false,
				Side, Qty.Get(context), Type, Price.Get(context), Price2.Get(context));
		}

		public override void SendInitialOrders(IStrategyContext context)
		{
			if (context[Reference] == null)
				return;
			var draft = CreateDraft(context);
			if (draft.OrderQuantity <= 0)
				return;
			context.AddOrder(context.SendOrder(draft));
		}

		public override IEnumerable<OrderItem> GetOrders(IStrategyContext context)
		{
			return new[] { new OrderItem(Side, Qty.GetSpecial(context), Price.Get(context)) }.Concat(base.GetOrders(context));
		}

		protected override bool FinalState(IStrategyContext context, string orderName)
		{
			var order = context[orderName];
			return order == null || order.IsFinalState;
		}

		protected override void ModifyOrder(IStrategyContext context, string orderName, bool activate)
		{
			if (context[orderName] == null)
				return;
			new OrderActions.ModifyOrder(orderName, Type, Qty, Price, Price2, activate).Execute(context);
		}

		protected override int DependentFilledQty(IStrategyContext context, string orderName)
		{
			return context[orderName]?.FilledQuantity ?? 0;
		}
	}
}
