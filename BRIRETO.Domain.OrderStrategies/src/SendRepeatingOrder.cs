using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
    /// <summary>
    /// Sends a held order from the base draft and modifies it on each reference change or fill.
    /// FinalState means the order is filled.
    /// </summary>
    public class SendRepeatingOrder : SendSingleOrder
    {
		public SendRepeatingOrder(string orderName, string reference, OrderSide side, StrategyValue<int> qty, OrderType type, StrategyValue<double>price)
			: base(orderName, reference, side, qty, type, price, 0)
		{
		}

		public override void SendInitialOrders(IStrategyContext context)
		{
			var draft = CreateDraft(context);
			draft.Held = true;

			context.AddOrder(context.SendOrder(draft));
		}


		protected override void ModifyOrder(IStrategyContext context, string orderName, bool activate)
		{
			if (context[orderName] == null)
				return;

			// On the first fill Activate is still true, so the full modify runs with activate
			// true; after that, only quantity is changed.
			if (Activated)
				new OrderActions.ModifyOrder(orderName, Qty, activate).Execute(context);
			else
			    new OrderActions.ModifyOrder(orderName, Type, Qty, Price, Price2, activate). Execute(context);
		}

		protected override bool FinalState(IStrategyContext context, string orderName)
		{
			return context[orderName].IsFilled;
		}
    }
}
