/*
 * Strategy action that places one order built from a UI new-order draft and registers it with the
 * strategy context under the action's order name. It has no child actions and sends nothing at the
 * initial step, so the order goes out only when the action executes.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.OrderActions;
using System.Collections.Generic;

namespace BRIRETO.Clients.Trader.Panels.TradeConsole {
	internal class SendNewOrder : OrderAction {
		private readonly UINewOrderDraft _draft;

		public SendNewOrder(string orderName, UINewOrderDraft draft) : base(orderName) {
			_draft = draft;
		}

		protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder order) {
			// A null order, or one that is not a StrategyOrder, counts as not yet sent.
			var orderApi = (order as StrategyOrder)?.Order;
			if (orderApi != null) {
				// we've already sent the order
				return;
			}

			orderApi = Global.Client.Orders.SendOrder(_draft.ToApiUnsafe());
			context.AddOrder(new StrategyOrder(orderApi, OrderName));
		}

		public override IEnumerable<StrategyAction> Actions {
			get { yield break;}
		}

		public override void SendInitialOrders(IStrategyContext context) {
		}
	}
}
