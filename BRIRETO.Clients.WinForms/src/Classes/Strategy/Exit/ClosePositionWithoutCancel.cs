/*
 * A ClosePosition variant that cancels nothing. Each open order on the position's account and
 * position contract is added to the context with a recursive copy of this condition queued behind
 * it. The actions fire only when a pass finds no open order left.
 */
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Domain.OrderStrategies;
using LanguageExt;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    class ClosePositionWithoutCancel : ClosePosition
    {
        public ClosePositionWithoutCancel(IPositionWrapper position, bool recursion, string comment, params StrategyAction[] actions)
            : base(position, recursion, comment, actions)
        {
        }

        ITalriTia Client
        {
            get { return Global.Global.Client; }
        }

        public override void Execute(IStrategyContext context)
        {
            if (!Client.Connection.Aggregate.IsConnected)
                return;
            var hasPendingOpenOrders = false;
            foreach (var order in Client.Orders.Get())
            {
                if (order.IsReadOnly)
                    continue;
                if (!IsValidAccount(order))
                    continue;
                // Orders are matched on position contract ID here, not on the exit contract key
                // that ClosePosition uses.
                if (order.Contract.PositionContract.ID != Position.PositionContract.ID)
                    continue;
                var orderActionId = order.ID.ToString();
                // Final orders, and orders already tracked in the context, are skipped, so each
                // order is queued at most once.
                if (order.IsFinalState || context[orderActionId] != null)
                    continue;

                hasPendingOpenOrders = true;
                // In recursive passes, an order carrying the exit comment still counts as pending
                // but gets no new queued check.
                if (Recursion && order.Comments == Comment)
                    continue;
                context.AddOrder(new StrategyOrder(order, orderActionId));
                new QueuedOrder(orderActionId, new ClosePositionWithoutCancel(Position, true, Comment, Actions)).Execute(context);
            }
            if (!hasPendingOpenOrders)
                Fire(context);
        }

        /// <summary>
        /// Matches the same account object by reference, or any allocation-block item whose account
        /// spec equals the position's; an order with no block gives false.
        /// </summary>
        private bool IsValidAccount(IOrder order)
        {
            return ReferenceEquals(order.Account, Position.Account)
                   || Prelude.Optional(order.AllocationBlock).Map(block => block.Items.Values.Any(item => item.Account.Spec == Position.Account.Spec)).IfNone(false);
        }
    }
}
