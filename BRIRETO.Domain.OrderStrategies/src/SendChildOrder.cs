/*
 * Sends a child order of a reference order, building the draft from the reference with the current
 * quantity and prices. It starts inactive. Each reference fill sends again only when the child
 * counts as final, meaning its dependent filled quantity covers its quantity or it is in a final
 * state. Reference changes modify an existing child with activation off.
 */
using BRIRETO.Domain.Common.Logging;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
	public class SendChildOrder : SendSingleOrder
	{
		private readonly bool _sendRefOrderID;

		public SendChildOrder(string orderName, string reference, OrderSide side, StrategyValue<int> qty, OrderType type, StrategyValue<double> price, StrategyValue<double> price2, bool sendRefOrderID , params StrategyAction[] actions)
			: base(orderName, reference, side, qty, type, price, price2, actions)
		{
			Activate = false;
			_sendRefOrderID = sendRefOrderID;
		}

		protected override IOrderDraft CreateDraft(IStrategyContext context)
		{
			var refOrder = context[Reference];
			// When sendRefOrderID is false, 0 is passed in place of the reference order's ID.
			return refOrder.CreateChildDraft(_sendRefOrderID ? refOrder.ID : 0, context.StrategyID,
				OrderName, false,
				Side, Qty.Get(context), Type, Price.Get(context), Price2.Get(context));
		}

		public override void SendInitialOrders(IStrategyContext context)
		{
			var draft = CreateDraft(context);
			// A zero or negative quantity, such as one produced by weighting, sends nothing and
			// only logs.
			if (draft.OrderQuantity <= 0)
			{
				Log.WriteLine("{0}: Order sending cancelled - zero quantity", context);
				return;
			}
			var order = context.SendOrder(draft);
			Log.WriteLine("Child order sent for {0} - {1}", context[Reference], order);
			context.AddOrder(order);
		}

		protected override bool RefOrderFilled(IStrategyContext context, IStrategyOrder refOrder)
		{
			if (FinalState(context, OrderName))
				SendInitialOrders(context);
			return false;
		}

		protected override bool FinalState(IStrategyContext context, string orderName)
		{
			var order =context[orderName];
			return order.DependentFilledQty >= order.Quantity || order.IsFinalState;
		}

		protected override void ModifyOrder(IStrategyContext context, string orderName, bool activate)
		{
			if (context[orderName] == null)
				return;
			new OrderActions.ModifyOrder(orderName,Type, Qty, Price, Price2, false).Execute(context);
		}
	}
}
