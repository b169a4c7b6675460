/*
 * Handles strategy responses from the server. A NowActive response confirms a strategy: the
 * strategy stored under the message's local ID is replaced by one carrying the server ID, state
 * and parameters, or a new one is added. A confirmed event is then raised and pending links for
 * the server ID are replayed. A StateChanged response copies the new state onto the strategy found
 * by server ID and raises a started or stopped event for Active or Ended. Parameters from the
 * message are rebuilt as nested StrategyParams.
 */
namespace BRIRETO.Api.Impl.Strategies.Processing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRIRETO.Api.Impl.Events;
    using BRIRETO.Api.Impl.Logging;
    using BRIRETO.Api.Impl.Orders;
    using BRIRETO.Api.Impl.Strategies.Params;
    using BRIRETO.Api.Impl.Strategies.State;
    using BRIRETO.Api.Impl.Utils;
    using BRIRETO.Api.Msgs.Order.Received.Strategies;
    using BRIRETO.Api.Msgs.Strategies;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.Strategies;
    using Strategy = BRIRETO.Api.Impl.Strategies.Strategy;
    using BRIRETO.Api.Values.Strategies;
    using LanguageExt;
    using static LanguageExt.Prelude;

    internal sealed class ProcessStrategyResponse : IProcessStrategyResponse
    {
        private readonly IStrategies _strategies;
        private readonly IPendingStrategyLinks _pendingLinks;
        private readonly IProcessStrategyLink _processStrategyLink;
        private readonly IRaiseStrategyStartedEvent _raiseStrategyStartedEvent;
        private readonly IRaiseStrategyStoppedEvent _raiseStrategyStoppedEvent;
        private readonly IRaiseStrategyConfirmedEvent _raiseStrategyConfirmedEvent;
        private readonly IApiLog _log;
        private int _maxStrategyID;

        internal ProcessStrategyResponse(
            IStrategies strategies,
            IPendingStrategyLinks pendingStrategyLinks,
            IProcessStrategyLink processStrategyLink,
            IRaiseStrategyStartedEvent raiseStrategyStartedEvent,
            IRaiseStrategyStoppedEvent raiseStrategyStoppedEvent,
            IRaiseStrategyConfirmedEvent raiseStrategyConfirmedEvent,
            IApiLog log)
        {
            _strategies = strategies;
            _pendingLinks = pendingStrategyLinks;
            _processStrategyLink = processStrategyLink;
            _raiseStrategyStartedEvent = raiseStrategyStartedEvent;
            _raiseStrategyStoppedEvent = raiseStrategyStoppedEvent;
            _raiseStrategyConfirmedEvent = raiseStrategyConfirmedEvent;
            _log = log;
        }

        public Unit Process(StrategyResponseMsg responseMsg)
        {
            // Null responses, and actions other than NowActive and StateChanged, do nothing and
            // still return unit.
            if (responseMsg == null)
            {
                return unit;
            }

            if (responseMsg.Action == ServerStrategyResponseAction.NowActive)
            {
                ProcessStrategyConfirmed(responseMsg);
            }
            else if (responseMsg.Action == ServerStrategyResponseAction.StateChanged)
            {
                ProcessStrategyStateChanged(responseMsg);
            }

            return unit;
        }

        public void ProcessStrategyConfirmed(StrategyResponseMsg responseMsg)
        {
            // Nothing is raised or replayed when no strategy results, as happens for a local ID of
            // zero or below that matches no stored strategy.
            GetUpdatedStrategy(responseMsg).IfSome(activeStrategy =>
            {
                UpdateMaxStrategyID(activeStrategy.ID.Value);
                _raiseStrategyConfirmedEvent.Raise(activeStrategy.ToClient(), responseMsg.LocalID);

                // Links that the link processor held because their strategy ID was unknown are
                // fetched for the confirmed server ID and processed now. For example, a strategy
                // stored under local ID 5 and confirmed as 1001 releases the links pending on
                // 1001.
                _pendingLinks.Take(activeStrategy.ID)
                    .ThenIfAny(_ => _log.LogCore("Pending links found for " + activeStrategy.Fields() + ". Processing..."))
                    .ForEach(_processStrategyLink.Process);
            });
        }

        private void UpdateMaxStrategyID(int id)
        {
            _maxStrategyID = Math.Max(_maxStrategyID, id);
        }

        private Option<Strategy> GetUpdatedStrategy(StrategyResponseMsg responseMsg)
        {
            // The lookup is by local ID. When a strategy is found, Replace puts the new strategy
            // in its place; the new one keeps the type, root order and orders, while the ID, state
            // and parameters come from the message.
            return _strategies.Get(StrategyID.Create(responseMsg.LocalID))
                .Match<Option<Strategy>>(
                    activeStrategy =>
                    {
                        var updatedStrategy = new Strategy(
                            StrategyID.Create(responseMsg.Strategy.ID),
                            activeStrategy.Type,
                            responseMsg.Strategy.State,
                            CreateStrategyParamList(responseMsg.Params),
                            activeStrategy.RootOrder,
                            activeStrategy.Orders);
                        _strategies.Replace(activeStrategy.ID, updatedStrategy);
                        return updatedStrategy;
                    },
                    () =>
                    {
                        // When no strategy matches, a negative local ID is logged as not found and
                        // zero is ignored. A positive local ID adds a new strategy built wholly
                        // from the message, with no root order or orders.
                        if (responseMsg.LocalID < 0)
                        {
                            _log.LogCore($"{nameof(Strategy)} not found for local ID {responseMsg.LocalID}");
                            return None;
                        }

                        if (responseMsg.LocalID == 0)
                        {
                            _log.LogCore("Ignoring Strategy: no local ID. " + responseMsg.Strategy.Fields());
                            return None;
                        }

                        var updatedStrategy = new Strategy(
                            StrategyID.Create(responseMsg.Strategy.ID),
                            responseMsg.Strategy.Type,
                            responseMsg.Strategy.State,
                            CreateStrategyParamList(responseMsg.Params),
                            None,
                            new Dictionary<OrderID, Order>());
                        _strategies.Add(updatedStrategy);
                        return updatedStrategy;
                    });
        }

        private StrategyParams CreateStrategyParamList(StrategyParamsMsg paramsMsg)
        {
            // Children are built recursively, so nested parameter messages become nested
            // StrategyParams. Each value is converted by its type and then checked by the
            // StrategyParam setter, which throws on a mismatch. Names that differ only in case
            // make the StrategyParams constructor throw.
            return new StrategyParams(paramsMsg.List.Select(Create));
        }

        private StrategyParam Create(StrategyParamMsg paramMsg)
        {
            return new StrategyParam(
                paramMsg.Type,
                paramMsg.Name,
                StrategyParamMsg.UnformatValue(paramMsg.Type, paramMsg.Value, null),
                new StrategyParams(paramMsg.Children.NotNull().Select(Create)));
        }

        private void ProcessStrategyStateChanged(StrategyResponseMsg responseMsg)
        {
            // State changes are looked up by server ID, unlike confirmations, which use the local
            // ID.
            var updatedStrategy = _strategies.Get(StrategyID.Create(responseMsg.Strategy.ID));
            updatedStrategy = updatedStrategy.Map(strategy =>
                    new Strategy(
                        strategy.ID,
                        strategy.Type,
                        responseMsg.Strategy.State,
                        strategy.Params,
                        strategy.RootOrder,
                        strategy.Orders));

            updatedStrategy.Match(updated =>
            {
                _strategies.Update(updated);
                // Only Active and Ended raise events, and Ended also passes the message's stop
                // reason. Any other state is stored without an event.
                switch (updated.State)
                {
                    case ServerStrategyState.Active:
                        _raiseStrategyStartedEvent.Raise(updated.ToClient());
                        break;
                    case ServerStrategyState.Ended:
                        _raiseStrategyStoppedEvent.Raise(updated.ToClient(), responseMsg.StopReason);
                        break;
                }
            },
            () =>
            {
                // An unknown ID is only logged; nothing is stored or raised.
                _log.LogCore($"ServerStrategy ID {responseMsg.Strategy.ID} not found.");
            });
        }
    }
}
