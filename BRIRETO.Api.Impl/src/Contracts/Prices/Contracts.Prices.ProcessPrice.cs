/*
 * Reacts to a contract's new price. When any tracked field differs from the old price, it finds
 * the accounts with open positions in the contract. For each one it may flag a P/L recalculation
 * and stamp the average position with a revision. It returns the (currency, account) pairs that
 * need updating. Events are not raised directly but passed to the caller's defer callback. The
 * position events are queued only when positions were affected, and the price-changed event is
 * queued on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Margins;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Values.Accounts;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
    internal class ProcessPrice : IProcessPrice
    {
        private readonly IOpenPositions _openPositions;
        private readonly IRaiseAvgPositionChangedEvent _raiseAvgPositionChangedEvent;
        private readonly IRaisePriceChangedEvent _raisePriceChangedEvent;
        private readonly IRaiseDetailedPositionChangedEvent _raiseDetailedPositionChangedEvent;
        private readonly IUseHypoPL _useHypoPl;
        private readonly PositionRevisionStore _positionRevisionStore;

        public ProcessPrice(IOpenPositions openPositions, IRaiseAvgPositionChangedEvent raiseAvgPositionChangedEvent,
            IRaisePriceChangedEvent raisePriceChangedEvent, IRaiseDetailedPositionChangedEvent raiseDetailedPositionChangedEvent, IUseHypoPL useHypoPl,
            PositionRevisionStore positionRevisionStore)
        {
            _openPositions = openPositions;
            _raiseAvgPositionChangedEvent = raiseAvgPositionChangedEvent;
            _raisePriceChangedEvent = raisePriceChangedEvent;
            _raiseDetailedPositionChangedEvent = raiseDetailedPositionChangedEvent;
            _useHypoPl = useHypoPl;
            _positionRevisionStore = positionRevisionStore;
        }
        
        /// <summary>
        /// The deferred actions look positions up again when they run, so they report the state at
        /// that moment, not at queue time.
        /// </summary>
        public List<(ICurrency, Account)> Process(Contract contract, Price newPrice, LanguageExt.Option<Price> oldPrice, Action<Action> defer)
        {
            var changedCurrencyAccounts = new List<(ICurrency, Account)>();

            // With no old price the match yields true, so a contract's first price always counts
            // as a change. Example: old last 100.25 and bid 100.00, new last 100.25 and bid
            // 100.25. Only the bid moved, so this counts as a change only with hypothetical P/L on
            // or for an option.
            if (oldPrice.Match(old => IsLastPriceChanged(newPrice, old) || IsSettlementChanged(newPrice, old) || IsPendingSettlementChanged(newPrice, old) || IsBidAskPriceChanged(contract, newPrice, old), () => true))
            {
                var affectedPositions = new List<Position>();
                // Fetched once, so every average position stamped in this pass carries the same
                // revision.
                var revision = _positionRevisionStore.GetNextRevision();
                foreach (var account in _openPositions.Get(contract).Keys)
                {
                    // An account without a valid open detailed position is skipped entirely, even
                    // if it has an average position.
                    account.DetailedPositions.LookupValidOpenPosition(contract).IfSome(openPosition =>
                    {
                        account.AvgPositions.Lookup(contract).IfSome(avgPosition =>
                        {
                            // The flag is only ever raised here, never cleared, so a flat position
                            // leaves it as it was.
                            account.NeedToRecalcPL = account.NeedToRecalcPL || !avgPosition.IsFlat;
                            // A flat position is reported for every account type except market
                            // maker. Only non-flat positions get the new revision.
                            if (!avgPosition.IsFlat || account.Type != AccountType.MarketMaker)
                            {
                                if (!avgPosition.IsFlat)
                                {
                                    avgPosition.Revision = revision;
                                }
                                changedCurrencyAccounts.Add((avgPosition.Contract.Currency, account));
                            }
                        });
                        // Added whether or not an average position was found, so its
                        // detailed-position event is still raised.
                        affectedPositions.Add(openPosition);
                    });
                }

                if (affectedPositions.Any())
                {
                    defer(() =>
                    {
                        foreach (var openPosition in affectedPositions)
                        {
                            var account = openPosition.Account;
                            RaiseDetailedPositionChangedEvent(account, openPosition);
                            var avgPosition = account.AvgPositions.Lookup(contract);
                            // A position that has become flat by the time the action runs raises
                            // no average-position event.
                            avgPosition = avgPosition.Where(avgPosition => !avgPosition.IsFlat);
                            avgPosition.IfSome(avgPosition => { _raiseAvgPositionChangedEvent.Raise(account, avgPosition); });
                        }
                    });
                }
            }

            defer(() => { _raisePriceChangedEvent.Raise(contract.ToClient(), newPrice); });

            return changedCurrencyAccounts;
        }

        private void RaiseDetailedPositionChangedEvent(Account account, LanguageExt.Option<Position> position)
        {
            // The position passed in is always present here, so ValueUnsafe yields it and not
            // null.
            _raiseDetailedPositionChangedEvent.Raise(account.ToClient(), position.Map(x =>  (BRIRETO.Api.Positions.IPosition) x.ToClient()).ValueUnsafe());
        }

        private bool IsBidAskPriceChanged(Contract contract, Price newprice, Price oldprice)
        {
            // Bid and ask moves count only when hypothetical P/L is in use or the contract is an
            // option. Otherwise only last, settlement and pending settlement matter.
            return (_useHypoPl.Get() || contract.IsOption) && (IsBidChanged(newprice, oldprice) || IsAskChanged(newprice, oldprice));
        }

        private static bool IsAskChanged(Price newprice, Price oldprice)
        {
            return IsDifferent(newprice.AskPrice, oldprice.AskPrice);
        }

        private static bool IsBidChanged(Price newprice, Price oldprice)
        {
            return IsDifferent(newprice.BidPrice, oldprice.BidPrice);
        }

        private static bool IsPendingSettlementChanged(Price newprice, Price oldprice)
        {
            return IsDifferent(newprice.PendingSettlement, oldprice.PendingSettlement);
        }

        private static bool IsSettlementChanged(Price newprice, Price oldprice)
        {
            return IsDifferent(newprice.Settlement, oldprice.Settlement);
        }
        
        private static bool IsLastPriceChanged(Price newprice, Price oldprice)
        {
            return IsDifferent(newprice.LastPrice, oldprice.LastPrice);
        }

        /// <summary>
        /// float.Epsilon is about 1.4e-45, so almost any nonzero difference counts. A NaN on either
        /// side makes the comparison false, which counts as unchanged.
        /// </summary>
        private static bool IsDifferent(double a, double b)
        {
            return Math.Abs(a - b) > float.Epsilon;
        }
    }
}
