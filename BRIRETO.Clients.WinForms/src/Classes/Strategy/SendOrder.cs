/*
 * Sends or updates one named order as a step in an order strategy. If the order already exists in
 * a live state, it is modified to the current quantity and price. Otherwise a new order is built
 * from the action's side, type and values. The account, allocation block, contract and flags come
 * from a reference order that is looked up in the context by name. A sent order is registered in
 * the context under this action's name, and then the child actions run. A draft that fails
 * conversion shows an alert and calls Aborted.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.OrderActions;
using BRIRETO.Api;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes.Strategy
{
    public class SendOrder : OrderAction
    {
        readonly StrategyValue<int> _stQty;
        readonly StrategyValue<double> _stPrice;
        readonly StrategyValue<double> _stPrice2;
        readonly OrderSide _side;
        readonly OrderType _type;
        readonly string _reference;
        readonly double _factor;
        readonly List<StrategyAction> _actions;
        /// <summary>
        /// Read from the global client on every access.
        /// </summary>
        ITalriTia Client => Global.Global.Client;

        public SendOrder(string name, string reference, OrderSide side, StrategyValue<int> qty, OrderType type, StrategyValue<double> price, params StrategyAction[] actions)
            : this(name, reference, side, qty, type, price, 0d, 0d, actions) { }

        public SendOrder(string name, string reference, OrderSide side, StrategyValue<int> qty, OrderType type, StrategyValue<double> price, StrategyValue<double> price2, double factor, params StrategyAction[] actions)
            : base(name)
        {
            _reference = reference;
            _stQty = qty;
            _stPrice = price;
            _stPrice2 = price2;
            _factor = factor;
            _type = type;
            _side = side;
            _actions = new List<StrategyAction>(actions);
        }

        public override IEnumerable<StrategyAction> Actions => _actions;

        public override void SendInitialOrders(IStrategyContext context) { }

        public override IEnumerable<OrderItem> GetOrders(IStrategyContext context)
        {
            // The quantity is signed: positive for a buy and negative for a sell. It comes from
            // GetSpecial, while the price comes from Get.
            yield return new OrderItem(
                    (_side == OrderSide.Buy ? 1 : -1) * (_stQty.GetSpecial(context)),
                    _stPrice.Get(context)
                );
        }


        protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder oldorder)
        {
            var refOrder = (context[_reference] as StrategyOrder)?.Order;

            // Nothing happens when there is no live order and no reference order stored in the
            // context under the reference name.
            if (oldorder is {IsFinalState: false})
                new ModifyOrder(OrderName, _stQty, _stPrice).Execute(context);
            else if (refOrder != null)
            {
                var draft = new UINewOrderDraft
                {
                    Account = LanguageExt.Prelude.Optional(refOrder.Account),
                    UIAllocationBlock = refOrder.AllocationBlock?.ToUI(),
                    Contract = refOrder.Contract,
                    Side = _side,
                    Quantity = _stQty.Get(context),
                    Type = _type,
                    Price = _stPrice.Get(context).NullifyZero(),
                    Price2 = _stPrice2.Get(context).NullifyZero(),
                };

                // The factor is used only for these two trailing order types.
                if (_type == OrderType.TrailingStop || _type == OrderType.TrailingStopLimit)
                    Hub.Orders.SetTrailingStopData(draft, _factor);

                draft.Comments = OrderName;
                draft.Flags = refOrder.Flags;

                var result = draft.ToApiEither(Client);

                result.Match(
                    apiDraft =>
                    {
                        var order = Client.Orders.SendOrder(apiDraft);
                        context.AddOrder(new StrategyOrder(order, OrderName));
                        // Runs only after the new order has been added, so child actions can find
                        // it by OrderName.
                        context.Execute(_actions);
                    },
                    errors =>
                    {
                        MessageDialog.AlertModelessLocalized(OwnerStyle.None, "Order '{0}' could not be sent: {1}", OrderName, errors.ToLines());
                        Aborted(context);
                    }
                );
            }
        }
    }

}
