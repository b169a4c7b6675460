/*
 * Places and maintains a one-cancels-other pair of orders inside a strategy. Execute modifies the
 * pair in place while the first named order is still live. Otherwise it copies account,
 * allocation, contract and flags from the referenced strategy order into two drafts, validates
 * both, and sends them together. It then registers the returned orders under the two names and
 * runs the child actions. When the second order type is a trailing variant, a TrailingStop builds
 * the second draft and follows the order after it is sent.
 */
using System.Collections.Generic;
using System.Linq;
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
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes.Strategy
{
    public class SendOCOOrders : StrategyAction
    {
        readonly StrategyValue<double> _price1;
        readonly StrategyValue<double> _price2;
        readonly StrategyValue<double> _price2A;
        readonly StrategyValue<int> _qty;
        readonly string _reference;
        readonly OrderSide _side1;
        readonly OrderSide _side2;
        readonly OrderType _type1;
        readonly OrderType _type2;
        readonly List<StrategyAction> _actions;
        readonly string _name1;
        readonly string _name2;
        readonly TrailingStop _trailingStop;
        /// <summary>
        /// The client used to validate drafts comes from global state, not from the strategy
        /// context.
        /// </summary>
        ITalriTia Client => Global.Global.Client;

        public SendOCOOrders(BRIRETO.Api.Contracts.IContract contract, string name1, string name2, string reference, StrategyValue<int> qty, OrderSide side1, OrderType type1, StrategyValue<double> price1, OrderSide side2, OrderType type2, StrategyValue<double> price2, StrategyValue<double> price2A, double stop, double limit, double trailingTrigger, double trailingFactor, TrailingStopMode trailingMode, params StrategyAction[] actions)
        {
            _name1 = name1;
            _name2 = name2;
            _reference = reference;
            _qty = qty;
            _side1 = side1;
            _side2 = side2;
            _type1 = type1;
            _type2 = type2;

            _price1 = price1;
            _price2 = price2;
            _price2A = price2A;

            _actions = new List<StrategyAction>(actions);

            // _trailingStop stays null for other types, which selects CreateStopDraft and the
            // plain modify path for the second order.
            if (_type2 == OrderType.TrailingStop || _type2 == OrderType.TrailingStopLimit)
                _trailingStop = new TrailingStop(contract, _name2, _reference, _side2, _qty, _type2, stop, limit, trailingTrigger, trailingFactor, trailingMode);
        }

        public override IEnumerable<OrderItem> GetOrders(IStrategyContext context)
        {
            // Quantities are signed, buy positive and sell negative: a sell of 5 yields -5. This
            // uses GetSpecial, while the drafts use Get.
            yield return new OrderItem((_side1 == OrderSide.Buy ? 1 : -1) * _qty.GetSpecial(context), _price1.Get(context));
            yield return new OrderItem((_side2 == OrderSide.Buy ? 1 : -1) * _qty.GetSpecial(context), _price2.Get(context));
        }

        public override void Execute(IStrategyContext context)
        {
            var refOrder = context[_reference] as StrategyOrder;
            var order = context[_name1];

            // A live first order means the pair already exists, so it is updated instead of
            // resent. A missing or final first order falls through to sending a new pair.
            if (order is { IsFinalState: false})
            {
                context.Execute(new ModifyOrder(_name1, _qty, _price1));
                if (_trailingStop != null)
                    _trailingStop.Execute(context);
                else
                {
                    order = context[_name2];
                    // The second order is only modified while it is still live.
                    if (order is not {IsFinalState: false}) return;
                    context.Execute(new ModifyOrder(_name2, _qty, _price2));
                }

                return;
            }


            // Without a reference order there is no account or contract to copy, so nothing is
            // sent.
            if (refOrder == null) return;

            var o1 = new UINewOrderDraft
            {
                Account = LanguageExt.Prelude.Optional(refOrder.Order.Account),
                UIAllocationBlock = refOrder.Order.AllocationBlock?.ToUI(),
                Contract = refOrder.Order.Contract,
                Quantity = _qty.Get(context),
                Side = _side1, 
                Type = _type1, 
                Price = _price1.Get(context).NullifyZero(), 
                Comments = _name1,
                Flags = refOrder.Order.Flags
            };

            // Any validation message stops the action before either order is sent.
            if (o1.Validate(Client).Any()) return;

            // The second draft is validated the same way, so both drafts pass before the pair is
            // sent.
            var o2 = _trailingStop != null ? _trailingStop.CreateDraft(refOrder.Order, context) : CreateStopDraft(refOrder.Order, context);
            if (o2.Validate(Client).Any()) return;

            var result = Hub.Orders.SendOCOOrders(true, new[] { o1, o2 }.ToList());
            result.Match(
                orders =>
                {
                    // Returned orders are taken by position: index 0 is registered under the first
                    // name and index 1 under the second.
                    context.AddOrder(new StrategyOrder(orders[0], _name1));
                    context.AddOrder(new StrategyOrder(orders[1], _name2));

                    // The trailing stop executes before the sent second order is attached to it.
                    _trailingStop?.Execute(context);
                    _trailingStop?.AttachOrder(orders[1], context);

                    // Child actions run only after a successful send; the empty failure branch
                    // skips them.
                    context.Execute(_actions);
                },
                () => { }
            );


        }

        /// <summary>
        /// Only a trailing stop has anything to cancel on abort.
        /// </summary>
        public override void Aborted(IStrategyContext context)
        {
            _trailingStop?.Aborted(context);
        }

        UINewOrderDraft CreateStopDraft(IOrder refOrder, IStrategyContext context)
        {
            // Unlike the trailing draft, this plain draft also carries a second price from
            // _price2A. Both prices go through NullifyZero.
            var draft = new UINewOrderDraft
            {
                Account = LanguageExt.Prelude.Optional(refOrder.Account),
                UIAllocationBlock = Prelude.Optional(refOrder.AllocationBlock).Map(a => a.ToUI()),
                Contract = refOrder.Contract,
                Quantity = _qty.Get(context),
                Side = _side2,
                Type = _type2,
                Price = _price2.Get(context).NullifyZero(),
                Price2 = _price2A.Get(context).NullifyZero(),
                Comments = _name2,
                Flags = refOrder.Flags,
            };

            return draft;
        }

        public override IEnumerable<StrategyAction> Actions => _actions;
        /// <summary>
        /// No orders are sent up front; everything happens in Execute.
        /// </summary>
        public override void SendInitialOrders(IStrategyContext context) { }
    }
}
