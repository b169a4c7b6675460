/*
 * Applies currency rate messages to stored currencies. ProcessInit sets prices silently.
 * ProcegarvaNorRate stores the new rate and, when it differs from the old one, queues a currency
 * price event and updates affected accounts. Account work is split in two: balances and P/L flags
 * change at once, while position and summary events are queued through the caller's defer
 * callback.
 */
using System;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Collections.Dictionaries;
using JetBrains.Annotations;

namespace BRIRETO.Api.Impl.Currencies
{
    internal class ProcessCurrencyRateMsg : IProcessCurrencyRateMsg
    {
        private readonly ICurrencies _currencies;
        private readonly IAccounts _accounts;
        private readonly IRaiseCurrencyPriceChangedEvent _raiseCurrencyPriceChangedEvent;
        private readonly IRaiseAvgPositionChangedEvent _raiseAvgPositionChangedEvent;
        private readonly IRaiseDetailedPositionChangedEvent _raiseDetailedPositionChangedEvent;
        private readonly IRaisePositionSummaryChangedEvent _raisePositionSummaryChangedEvent;

        /// <summary>
        /// Unknown IDs read as default(DateTime); an entry is written each time a rate actually
        /// changes.
        /// </summary>
        private readonly CreatingDictionary<CurrencyID, DateTime> _lastCurrencyUpdate =
            new CreatingDictionary<CurrencyID, DateTime>(i => default(DateTime));

        public ProcessCurrencyRateMsg(
            ICurrencies currencies,
            IAccounts accounts,
            IRaiseCurrencyPriceChangedEvent raiseCurrencyPriceChangedEvent,
            IRaiseAvgPositionChangedEvent raiseAvgPositionChangedEvent,
            IRaiseDetailedPositionChangedEvent raiseDetailedPositionChangedEvent,
            IRaisePositionSummaryChangedEvent raisePositionSummaryChangedEvent)
        {
            _currencies = currencies;
            _accounts = accounts;
            _raiseCurrencyPriceChangedEvent = raiseCurrencyPriceChangedEvent;
            _raiseAvgPositionChangedEvent = raiseAvgPositionChangedEvent;
            _raiseDetailedPositionChangedEvent = raiseDetailedPositionChangedEvent;
            _raisePositionSummaryChangedEvent = raisePositionSummaryChangedEvent;
        }

        /// <summary>
        /// For the initial load: the price is set with no events and no account refresh, and
        /// unknown currency IDs are ignored.
        /// </summary>
        [PublicAPI]
        public void ProcessInit(CurrencyRateMsg rateMsg)
        {
            _currencies.Get(CurrencyID.Create(rateMsg.CurrencyID)).IfSome(currency =>
                {
                    (currency as Currency).SetPrice(rateMsg.Rate);
                }
            );
        }

        /// <summary>
        /// The rate is stored even when unchanged. Only a real change leads to events and position
        /// recalculation, which are queued through defer, not raised inline.
        /// </summary>
        public void ProcegarvaNorRate(CurrencyRateMsg rateMsg, Action<Action> defer)
        {
            _currencies.Get(CurrencyID.Create(rateMsg.CurrencyID)).IfSome(currency =>
                {
                    var oldPrice = currency.CurrentPrice;

                    (currency as Currency).SetPrice(rateMsg.Rate);

                    // Comparing against double.Epsilon counts any nonzero difference as a change.
                    // Old 1.10 and new 1.10 raise nothing, while 1.10 to 1.11 does.
                    if (Math.Abs(oldPrice - rateMsg.Rate) > double.Epsilon)
                    {
                        _lastCurrencyUpdate[currency.ID] = DateTime.Now;

                        // The event gets the message date, and the price is read from the currency
                        // when the deferred action runs.
                        defer(() =>
                            _raiseCurrencyPriceChangedEvent.Raise(currency,
                                new Price(rateMsg.Date, currency.CurrentPrice)));

                        RecalculatePositions(currency, defer);
                    }
                }
            );
        }

        /// <summary>
        /// Runs in two passes. The immediate pass refreshes totals for accounts whose base currency
        /// is this currency or that hold a balance in it. The deferred pass raises position events
        /// for the same set of accounts.
        /// </summary>
        private void RecalculatePositions(ICurrency currency, Action<Action> defer)
        {
            _accounts.Get().Where(account => account.BaseCurrency == currency || account.ContainsBalance(currency)
                ).ForEach(account =>
                {
                    account.RefreshTotalBalance();

                    // An account that only holds a balance gets its total refreshed but is not
                    // flagged for P/L recalculation. The flag is set only for base-currency
                    // accounts or accounts with an average position in a contract priced in this
                    // currency.
                    if (
                        account.BaseCurrency == currency ||
                        account.AvgPositions.Values.Any(position =>
                            position != null && position.Contract.Currency == currency))
                    {
                        account.NeedToRecalcPL = true;
                    }
                }
            );

            // Accounts are read again when this runs, so the deferred pass sees the account list
            // as it is at that time.
            defer(() =>
            {
                foreach (var account in _accounts.Get())
                {
                    var baseCurrencyChanged = account.BaseCurrency == currency;
                    if (!baseCurrencyChanged && !account.ContainsBalance(currency))
                    {
                        continue;
                    }

                    // When the base currency changed, every detailed position is raised. Otherwise
                    // only those whose contract key is in this currency are raised.
                    account.DetailedPositions.Pairs.Where(pair =>
                        baseCurrencyChanged || pair.Key.Currency == currency
                    ).SelectMany(pair => pair.Value).ForEach(position =>
                    {
                        _raiseDetailedPositionChangedEvent.Raise(account.ToClient(), position.ToClient());
                    });

                    // Null average positions are skipped before the currency test.
                    account.AvgPositions.Values.Where(position =>
                        position != null && (baseCurrencyChanged || position.Contract.Currency == currency)).ForEach(position =>
                    {
                        _raiseAvgPositionChangedEvent.Raise(account, position, true);
                    });

                    // One summary event is raised for each affected account, even if no position
                    // events came before it.
                    _raisePositionSummaryChangedEvent.Raise(account.ToClient(), currency);
                }
            });
        }
    }
}
