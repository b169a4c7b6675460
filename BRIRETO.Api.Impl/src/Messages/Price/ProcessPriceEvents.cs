/*
 * Throttles and batches queued price updates. Each Process call returns early until the interval
 * has passed since the last pass. It then drains the pending price entries and hands each key's
 * new and old prices to the price processor, which reports the affected account and currency
 * pairs. Side effects are queued in a DeferredActions scope built with the API error handler. The
 * position-summary notifications are queued last, after anything the processor deferred.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;

namespace BRIRETO.Api.Impl.Messages.Price
{
    internal class ProcessPriceEvents : IProcessPriceEvents
    {
        private readonly IPriceEvents _priceEvents;
        private readonly IProcessPrice _processPrice;
        private readonly IHandleGFApiError _handleGFApiError;
        private readonly IRaisePositionSummaryChangedEvent _raisePositionSummaryChangedEvent;
        private readonly IGetPriceEventsInterval _getPriceEventsInterval;
        /// <summary>
        /// Starts at construction time, so the first pass can only run once a full interval has
        /// elapsed after construction.
        /// </summary>
        private DateTime _lastPriceEventsTime = DateTime.Now;

        public ProcessPriceEvents(
            IRaisePositionSummaryChangedEvent raisePositionSummaryChangedEvent,
            IPriceEvents priceEvents,
            IProcessPrice processPrice,
            IHandleGFApiError handleGFApiError, 
            IGetPriceEventsInterval getPriceEventsInterval)
        {
            _raisePositionSummaryChangedEvent = raisePositionSummaryChangedEvent;
            _priceEvents = priceEvents;
            _processPrice = processPrice;
            _handleGFApiError = handleGFApiError;
            _getPriceEventsInterval = getPriceEventsInterval;
        }

        public void Process()
        {
            // With the 50 ms interval, a call 30 ms after the last pass returns at once and leaves
            // the timestamp untouched, so the next call measures from the same point.
            if (_lastPriceEventsTime + _getPriceEventsInterval.Get() > DateTime.Now)
                return;

            if (_priceEvents.Count > 0)
                using (var deferredEvents = new DeferredActions(_handleGFApiError.Handle))
                {
                    //Use a dictionary to collate
                    var currencyAccounts = new Dictionary<ICurrency, HashSet<Account>>();
                    // Accounts are gathered into a set per currency. An account reached through
                    // several contracts priced in the same currency therefore gets one
                    // notification, not one per contract.
                    _priceEvents.ClearDictionary().SelectMany(
                        kvp => _processPrice.Process(kvp.Key, kvp.Value.NewPrice, kvp.Value.OldPrice, deferredEvents.Defer))
                        .ForEach(tuple => currencyAccounts.Lookup(tuple.currency, () => new HashSet<Account>()).Add(tuple.account));

                    // This is queued after every action the processor deferred during the
                    // SelectMany, so summaries are raised after those actions.
                    deferredEvents.Defer(() => { RaiseOnPositionSummaryChanged(currencyAccounts); });
                }
            // The timestamp is reset even when the queue was empty, so the interval always counts
            // from the last check.
            _lastPriceEventsTime = DateTime.Now;
        }

        /// <summary>
        /// Raises exactly one event per collected currency and account pair, converting the account
        /// to its client form each time.
        /// </summary>
        private void RaiseOnPositionSummaryChanged(Dictionary<ICurrency, HashSet<Account>> currencyAccounts)
        {
            foreach (var currency in currencyAccounts.Keys)
            {
                foreach (var account in currencyAccounts[currency])
                {
                    RaisePositionSummaryChanged(account, currency);
                }
            }
        }

        private void RaisePositionSummaryChanged(Account account, ICurrency currency)
        {
            _raisePositionSummaryChangedEvent.Raise(account.ToClient(), currency);
        }
    }
}
