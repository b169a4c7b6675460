/*
 * Public front for currency lookups and for the price-changed event. Event subscriptions are
 * passed straight through to ICurrencyPriceChangedEvent, and the lookups delegate to ICurrencies.
 */
using System.Collections.Generic;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Utils;
using JetBrains.Annotations;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Currencies
{
    [PublicAPI]
    internal class CurrencyApi : ICurrencyApi
    {
        private readonly ICurrencies _currencies;
        private readonly ICurrencyPriceChangedEvent _currencyPriceChangedEvent;

        /// <summary>
        /// The add and remove accessors forward handlers, so this class keeps no subscriber list of
        /// its own.
        /// </summary>
        public event GFApiEventHandler<CurrencyPriceChangedEventArgs> CurrencyPriceChanged
        {
            add => _currencyPriceChangedEvent.CurrencyPriceChanged += value;
            remove => _currencyPriceChangedEvent.CurrencyPriceChanged -= value;
        }

        public CurrencyApi(ICurrencies currencies, ICurrencyPriceChangedEvent currencyPriceChangedEvent)
        {
            _currencies = currencies;
            _currencyPriceChangedEvent = currencyPriceChangedEvent;
        }

        public IReadOnlyList<ICurrency> Get()
        {
            return _currencies.Get();
        }

        /// <summary>
        /// ValueUnsafe turns a missing currency into null rather than an exception, and Get(string)
        /// below does the same.
        /// </summary>
        public ICurrency Get(CurrencyID id)
        {
            return _currencies.Get(id).ValueUnsafe();
        }

        public ICurrency Get(string name)
        {
            return _currencies.Get(name).ValueUnsafe();
        }

        /// <summary>
        /// Returns the store's Default, which may be the built-in USD placeholder if no currency
        /// list has been processed yet.
        /// </summary>
        public ICurrency GetDefault()
        {
            return _currencies.Default;
        }
    }
}
