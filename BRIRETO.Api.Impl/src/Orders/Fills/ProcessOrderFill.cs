/*
 * Applies fill messages to stored orders and then to each account's detailed and average
 * positions. CreateAndAddOrderFill resolves the order and contract, ignores a message whose active
 * flag matches the stored fill, and stores the converted fill. ProcessInit handles a startup batch
 * without events and averages each position once at the end. Process handles one live fill: it
 * adds an active fill to positions, or rebuilds the contract's positions when a fill turns
 * inactive. Extended data goes to IProcessFillExtendedData, and every event is queued through
 * defer instead of being raised inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders.Fills
{
    class ProcessOrderFill : IProcessOrderFill
    {
        private readonly IOrders _orders;
        private readonly IContracts _contracts;
        private readonly ICurrencies _currencies;
        private readonly IOpenPositions _openPositions;
        private readonly IRaiseAvgPositionChangedEvent _raiseAvgPositionChangedEvent;
        private readonly IRaiseOrderFilledEvent _raiseOrderFilledEvent;
        private readonly IRaisePositionSummaryChangedEvent _raisePositionSummaryChangedEvent;
        private readonly IRaiseDetailedPositionChangedEvent _raiseDetailedPositionChangedEvent;
        private readonly IProcessFillExtendedData _processFillExtendedData;
        private readonly IApiLog _log;

        public ProcessOrderFill(IOrders orders,
                                IContracts contracts,
                                ICurrencies currencies,
                                IOpenPositions openPositions,
                                IRaiseAvgPositionChangedEvent raiseAvgPositionChangedEvent,
                                IRaiseOrderFilledEvent raiseOrderFilledEvent,
                                IRaisePositionSummaryChangedEvent raisePositionSummaryChangedEvent,
                                IRaiseDetailedPositionChangedEvent raiseDetailedPositionChangedEvent,
                                IProcessFillExtendedData processFillExtendedData,
                                IApiLog log)
        {
            _orders = orders;
            _contracts = contracts;
            _currencies = currencies;
            _openPositions = openPositions;
            _raiseAvgPositionChangedEvent = raiseAvgPositionChangedEvent;
            _raiseOrderFilledEvent = raiseOrderFilledEvent;
            _raisePositionSummaryChangedEvent = raisePositionSummaryChangedEvent;
            _raiseDetailedPositionChangedEvent = raiseDetailedPositionChangedEvent;
            _processFillExtendedData = processFillExtendedData;
            _log = log;
        }

        /// <summary>
        /// Makes two passes over the batch. The first stores every fill and folds the active ones
        /// into positions; the second processes extended data, so lookups made by
        /// IProcessFillExtendedData find the fills stored in the first pass.
        /// </summary>
        public void ProcessInit(List<OrderFillMsg> msgs)
        {
            msgs
                .Choose(CreateAndAddOrderFill)
                .Where(fill => fill.IsActive)
                .GroupBy(x => x.Order.Account)
                .ForEach(accountFills =>
                         {
                             Account account = accountFills.Key;
                             foreach (var fills in accountFills.GroupBy(x => x.Contract))
                             {
                                 // Events are off and defer is a no-op; averaging is skipped per
                                 // fill and done once per position below.
                                 AddPositionFill(account,
                                                 fills.Key,
                                                 fills.ToList(),
                                                 raiseEvent: false,
                                                 recalculateAveragePosition: false,
                                                 defer: a => { });
                             }

                             // Runs after all of the account's contracts are added and covers
                             // every average position on the account, not only those touched by
                             // this batch.
                             foreach (Position position in account.AvgPositions.Values)
                             {
                                 _openPositions.Update(position.Contract, account);
                                 position.PreCalculateAverage(true);
                             }
                         });

            msgs
                .Choose(msg => Optional(msg.ExtData))
                .ForEach(msg => _processFillExtendedData.ProcessInit(msg).ForEach(err => _log.LogCore(err)));
        }

        public void Process(OrderFillMsg msg, Action<Action> defer)
        {
            CreateAndAddOrderFill(msg)
                .IfSome(fill =>
                        {
                            if (fill.IsActive)
                            {
                                AddPositionFill(fill.Order.Account, fill.Contract, new List<Fill> {fill}, true , true, defer);
                            }
                            else
                            {
                                // An inactive fill is not removed piecemeal; the contract's
                                // positions are rebuilt from the remaining active fills.
                                RefreshPositions(fill.Order.Account, fill.Contract, defer);
                            }

                            // When extended data is present, IProcessFillExtendedData raises the
                            // order-filled event for the order and any child order. Without it,
                            // the event is queued here for the fill's own order only.
                            Optional(msg.ExtData)
                               .Match(m => _processFillExtendedData.Process(m, defer).ForEach(err => _log.LogCore(err)),
                                      () => defer(() => RaiseOrderFilledEvent(fill.Order, fill)));
                        });
        }

        /// <summary>
        /// Rebuilds one contract's positions for the account. It clears the average position's
        /// fills and the detailed positions, restores the previous position if there is one, then
        /// replays all active fills of the account's orders on that contract. The replay raises no
        /// events, so they are queued once afterwards.
        /// </summary>
        void RefreshPositions(Account account, Contract contract, Action<Action> defer)
        {
            account.AvgPositions
                .Lookup(contract)
                .Do(old =>
                    {
                        old.ClearFills();
                        account.DetailedPositions.ClearContract(contract);
                        // ClearContract removes the contract's detailed positions, so a non-null
                        // Prev is added back before the fills are replayed.
                        if (old.Prev != null) account.DetailedPositions.AddPrevPosition(contract, old.Prev);
                        _openPositions.Update(contract, account);
                    });

            // Fills are gathered from all of the account's orders on the contract, not only the
            // changed one. Null entries and inactive fills are dropped, and the rest are sorted by
            // fill ID, so IDs 12, 7, 9 are replayed as 7, 9, 12.
            var fills = _orders.Get()
                               .Where(order => order.Account == account && Equals(order.Contract, contract))
                               .SelectMany(order => order.Fills.Values
                                                         .NotNull()
                                                         .Where(fill => fill.IsActive))
                               .OrderBy(fill => fill.ID)
                               .ToList();
            AddPositionFill(account, contract, fills, false, true, defer: a => { });

            defer(() => { RaiseDetailedPositionChangedEvent(account); });

            account.AvgPositions
                .Lookup(contract)
                .Do(avgPosition => defer(() =>
                                         {
                                             _raiseAvgPositionChangedEvent.Raise(avgPosition.Account, avgPosition, true);
                                             RaisePositionSummaryChanged(avgPosition.Account, avgPosition.Contract.Currency);
                                         }));
        }

        /// <summary>
        /// Adds fills to the detailed positions and to the contract's average position. Process
        /// passes raiseEvent and recalculate as true/true, ProcessInit as false/false, and
        /// RefreshPositions as false/true.
        /// </summary>
        void AddPositionFill(Account account,
                             Contract contract,
                             IReadOnlyList<Fill> fills,
                             bool raiseEvent,
                             bool recalculateAveragePosition,
                             Action<Action> defer)
        {
            IList<Position> detailedPositions = account.DetailedPositions.AddFills(contract, fills);
            if (recalculateAveragePosition)
                _openPositions.Update(contract, account);
            // Get-or-create: AddNew is called only when the account has no average position for
            // the contract yet.
            Position averagePosition = account.AvgPositions.Lookup(contract).IfNone(() => account.AvgPositions.AddNew(contract));

            // Only fills that pass the position's IsAfterCutOff test reach the average position;
            // the detailed positions above received all of them.
            fills.Where(averagePosition.IsAfterCutOff)
                .ForEach(fill =>
                         {
                             averagePosition.AddFill(new FillPositionFill(fill));
                             if (recalculateAveragePosition) averagePosition.PreCalculateAverage(true);
                         });

            if (!raiseEvent) return;

            defer(() =>
                  {
                      foreach (Position position in detailedPositions)
                          RaiseDetailedPositionChangedEvent(position.Account, position);
                      _raiseAvgPositionChangedEvent.Raise(averagePosition.Account, averagePosition, true);
                      RaisePositionSummaryChanged(averagePosition.Account, averagePosition.Contract.Currency);
                  });
        }

        /// <summary>
        /// Returns the stored fill, or None when the order or contract is missing (logged) or the
        /// active flag is unchanged. For example, the first message for fill 7 is stored, and a
        /// repeat with the same IsActive returns None. A later message with IsActive flipped
        /// replaces the stored fill.
        /// </summary>
        Option<Fill> CreateAndAddOrderFill(OrderFillMsg fillMsg)
        {
            return AcquireOrder(fillMsg)
                .ToOption(_log.LogCore)
                .Bind(order => AcquireContract(fillMsg, order)
                                  .ToOption(_log.LogCore)
                                  .Bind(contract => Optional(fillMsg)
                                                        .Where(msg => WasActiveStatusChanged(order.Fills, msg))
                                                        .Map(msg => MessageToDomainTransforms.ToDomain(contract, _currencies.Get, order, msg))
                                                        .Do(order.Fills.AddOrUpdate)));
        }

        Validation<string, Order> AcquireOrder(OrderFillMsg fillMsg)
        {
            return _orders
                .Get(OrderID.Create(fillMsg.OrderID))
                .ToValidation($"Order {fillMsg.OrderID} for fill {fillMsg.ID} not found");
        }

        Validation<string, Contract> AcquireContract(OrderFillMsg fillMsg, Order order)
        {
            // A ContractID of 0 means the fill uses its order's contract; a null order contract
            // becomes None and produces the failure message.
            return (fillMsg.ContractID != 0
                        ? _contracts.Get(ContractID.Create(fillMsg.ContractID))
                        : Optional(order.Contract))
                .ToValidation($"Fill {fillMsg.ID} contract {fillMsg.ContractID} not found");
        }

        /// <summary>
        /// True for an unknown fill ID, or when the stored fill's IsActive differs from the
        /// message's.
        /// </summary>
        static bool WasActiveStatusChanged(IDictionary<FillID, Fill> fills, OrderFillMsg msg) =>
            fills.Lookup(FillID.Create(msg.ID))
                 .Map(f => f.IsActive != msg.IsActive)
                 .IfNone(true);

        void RaiseOrderFilledEvent(Order child, Fill fill)
        {
            _raiseOrderFilledEvent.Raise(child.ToClient(), fill.ToClient());
        }

        void RaiseDetailedPositionChangedEvent(Account account)
        {
            RaiseDetailedPositionChangedEvent(account, None);
        }

        void RaisePositionSummaryChanged(Account account, ICurrency currency)
        {
            _raisePositionSummaryChangedEvent.Raise(account.ToClient(), currency);
        }

        void RaiseDetailedPositionChangedEvent(Account account, Option<Position> position)
        {
            // ValueUnsafe turns None into the default value, so in that case the event receives no
            // position object.
            _raiseDetailedPositionChangedEvent.Raise(account.ToClient(), position.Map(p => p.ToClient()).ValueUnsafe());
        }
    }
}
