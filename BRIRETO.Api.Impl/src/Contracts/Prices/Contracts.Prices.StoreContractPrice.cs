/*
 * Writes prices onto contracts and records each change in the price-event store as a pair of new
 * and old prices. While a pair exists, later updates overwrite only its new price, so it keeps the
 * earliest old price. One entry point takes a ready Price. The other applies a quote message in
 * place, downgrades the price to P/L-only when the exchange's data is paid and not entitled, and
 * updates metrics and client volatility. Both raise a tick event only when the contract already
 * had a price.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Contracts.Metrics;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Exchanges.Entitlement;
using BRIRETO.Api.Impl.Options;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
    internal class StoreContractPrice : IStoreContractPrice
    {
        private readonly IRaisePriceTickEvent _raisePriceTickEvent;
        private readonly IDataFeedEntitlements _dataFeedEntitlements;
        private readonly IPriceEvents _priceEvents;
        private readonly ClientVolatilityCalculator _clientVolatilityCalculator;

        public StoreContractPrice(IRaisePriceTickEvent raisePriceTickEvent, IDataFeedEntitlements dataFeedEntitlements, IPriceEvents priceEvents, 
            ClientVolatilityCalculator clientVolatilityCalculator)
        {
            _raisePriceTickEvent = raisePriceTickEvent;
            _dataFeedEntitlements = dataFeedEntitlements;
            _priceEvents = priceEvents;
            _clientVolatilityCalculator = clientVolatilityCalculator;
        }
        
        /// <summary>
        /// A tick is raised only when an old price existed and the update carries the PriceUpdate
        /// flag. The first price for a contract is stored and recorded silently.
        /// </summary>
        public void Store(Contract contract, Price price, float delta = 0)
        {
            contract.CurrentPrice.Match(oldPrice =>
            {
                contract.SetPrice(price, delta);
                // ValueUnsafe relies on SetPrice having left a current price on the contract.
                AddPriceEvent(contract, contract.CurrentPrice.ValueUnsafe(), oldPrice);

                if (price.Fields.HasFlag(global::BRIRETO.Api.Values.Subscriptions.PriceFields.PriceUpdate))
                {
                    RaisePriceTickEvent(contract);
                }
            }, () =>
            {
                contract.SetPrice(price, delta);
                AddPriceEvent(contract, contract.CurrentPrice.ValueUnsafe(), null);
                
            });
        }

        public void Store(Contract contract, QuoteMsg response, float delta = 0)
        {
            // The copy is taken before SetPrice, which updates the existing Price instance in
            // place, so the old values survive for the event pair.
            var oldPrice = contract.CurrentPrice.Map(p => p.Clone(0));
            SetPrice(contract, response, delta, _dataFeedEntitlements.Get().ToList());
            _clientVolatilityCalculator.ContractPriceUpdate(contract);
            AddPriceEvent(contract, contract.CurrentPrice.ValueUnsafe(), oldPrice);

            // A tick needs both a last price in this quote and an earlier price on the contract.
            if (response.LastPrice.HasValue && oldPrice.IsSome)
            {
                RaisePriceTickEvent(contract);
            }
        }

        /// <summary>
        /// An existing price is updated in place with the quote and delta. Otherwise a new Price is
        /// created from the quote.
        /// </summary>
        internal static void SetPrice(Contract contract, QuoteMsg priceData, float delta,
            IReadOnlyList<BRIRETO.Api.Exchanges.DataFeedEntitlement> entitlements)
        {
            contract.CurrentPrice.Match(internalPrice => { internalPrice.Update(priceData, delta); }, () => { contract.CurrentPrice = new Price(priceData, delta); });

            // Example: the exchange with ID 7 is paid and entitlements exist only for exchanges 3
            // and 5. A price not yet P/L-only is then marked P/L-only.
            contract.CurrentPrice.Where(currentPrice =>
                {
                    var exchange = contract.Exchange;
                    return exchange != null && exchange.IsPaidData && !currentPrice.PnLOnly &&
                           !entitlements.Any(e => e.Exchange != null && e.Exchange.ID == contract.Exchange.ID);
                })
                .IfSome(currentPrice => { currentPrice.SetAsPnLOnly(); });

            // Metrics are replaced only when the message carries them. Otherwise the previous
            // metrics stay.
            LanguageExt.Prelude.Optional(priceData.Metrics)
                .Map(m => new PriceMetrics(m))
                .IfSome(newMetrics => { contract.PriceMetrics = newMetrics; });
        }
        
        private void RaisePriceTickEvent(Contract contract)
        {
            _raisePriceTickEvent.Raise(contract.ToClient(), contract.CurrentPrice.ValueUnsafe());
        }

        private void AddPriceEvent(Contract contract, Price newPrice, LanguageExt.Option<Price> oldPrice)
        {
            // An existing pair keeps its old price and only moves its new price forward.
            _priceEvents.Get(contract)
                .Match(pair =>
                    {
                        pair.NewPrice = newPrice;
                    },
                    () =>
                    {
                        var pair = new PricePair(newPrice, oldPrice);                        
                        _priceEvents.Add(contract, pair);
                    });
        }
    }
}
