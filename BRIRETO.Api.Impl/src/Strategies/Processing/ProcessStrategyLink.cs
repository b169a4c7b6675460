/*
 * Applies a link between an order and a strategy. The order and then the strategy are looked up by
 * ID, a new Strategy carrying the link replaces the stored one, the order is pointed at it, and a
 * changed event is raised with its client form. A missing order is logged and the link is dropped.
 * When the strategy is missing and its ID exceeds the store's MaxStrategyID, the link is kept in
 * the pending links, which the response processor replays once that strategy is confirmed.
 */
namespace BRIRETO.Api.Impl.Strategies.Processing
{
    using System.Linq;
    using BRIRETO.Api.Impl.Events;
    using BRIRETO.Api.Impl.Logging;
    using BRIRETO.Api.Impl.Orders;
    using BRIRETO.Api.Impl.Strategies.State;
    using BRIRETO.Api.Impl.Utils;
    using BRIRETO.Api.Msgs.Order.Received.Strategies;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.Strategies;
    using Strategy = BRIRETO.Api.Impl.Strategies.Strategy;
    using LanguageExt;

    internal class ProcessStrategyLink : IProcessStrategyLink
    {
        private readonly IStrategies _strategies;
        private readonly IPendingStrategyLinks _pendingStrategyLinks;
        private readonly IOrders _orders;
        private readonly IRaiseStrategyChangedEvent _raiseStrategyChangedEvent;
        private readonly IApiLog _log;

        public ProcessStrategyLink(
            IStrategies strategies,
            IPendingStrategyLinks pendingStrategyLinks,
            IOrders orders,
            IRaiseStrategyChangedEvent raiseStrategyChangedEvent,
            IApiLog log)
        {
            _strategies = strategies;
            _pendingStrategyLinks = pendingStrategyLinks;
            _orders = orders;
            _raiseStrategyChangedEvent = raiseStrategyChangedEvent;
            _log = log;
        }

        public void Process(StrategyLinkMsg linkMsg)
        {
            _orders.Get(OrderID.Create(linkMsg.OrderID))
                .Match(order =>
                {
                    Process(linkMsg, order);
                },
                () =>
                {
                    _log.LogCore($"Order# {linkMsg.OrderID} not found for link: {linkMsg.Fields()}");
                });
        }

        private void Process(StrategyLinkMsg linkMsg, Order order)
        {
            _strategies.Get(StrategyID.Create(linkMsg.StrategyID))
                .Match(strategy => Process(linkMsg, order, strategy),
                       () =>
                       {
                           _log.LogCore($"ServerStrategy# {linkMsg.StrategyID} not found for link: {linkMsg.Fields()}");

                           // A link to an ID at or below MaxStrategyID is dropped here; only a
                           // higher ID is held for later.
                           if (linkMsg.StrategyID > _strategies.MaxStrategyID)
                           {
                               _log.LogCore("Link added to pending: " + linkMsg.Fields());
                               this._pendingStrategyLinks.Add(linkMsg);
                           }
                       });
        }

        private void Process(StrategyLinkMsg linkMsg, Order order, Strategy strategy)
        {
            // The same new instance goes to the store, to the order and to the event.
            var updatedStrategy = Update(linkMsg, order, strategy);
            _strategies.Update(updatedStrategy);
            order.Strategy = updatedStrategy;
            RaiseOnServerStrategyChanged(updatedStrategy);
        }

        private static Strategy Update(StrategyLinkMsg linkMsg, Order order, Strategy strategy)
        {
            // A root link only sets RootOrder and does not add the order to Orders.
            if (linkMsg.IsRootOrder)
            {
                return new Strategy(
                    strategy.ID,
                    strategy.Type,
                    strategy.State,
                    strategy.Params,
                    order,
                    strategy.Orders);
            }

            // Orders are copied into a new dictionary so the previous Strategy instance keeps its
            // own map. An order already linked under the same ID is overwritten, not duplicated.
            var orders = strategy.Orders.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            orders[order.ID] = order;
            return new Strategy(
                    strategy.ID,
                    strategy.Type,
                    strategy.State,
                    strategy.Params,
                    strategy.RootOrder,
                    orders);
        }

        private void RaiseOnServerStrategyChanged(Strategy strategy)
        {
            // Subscribers receive the client form produced by ToClient, not the internal Strategy.
            _raiseStrategyChangedEvent.Raise(strategy.ToClient());
        }
    }
}
