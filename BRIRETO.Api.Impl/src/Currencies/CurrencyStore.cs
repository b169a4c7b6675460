/*
 * In-memory currency store, indexed by both ID and name, plus a separately held default currency.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Utils.Structures;
using JetBrains.Annotations;
using LanguageExt;

namespace BRIRETO.Api.Impl.Currencies
{
    internal class CurrencyStore : ICurrencies
    {
        /// <summary>
        /// Every currency is stored under its ID and its name, so either key finds the same
        /// instance.
        /// </summary>
        private readonly IDoubleKeyedDictionary<CurrencyID, string, ICurrency> _currencies =
            new DoubleKeyedDictionary<CurrencyID, string, ICurrency>();

        [PublicAPI]
        private ICurrency _default = new Currency(CurrencyID.Default, "USD", 1);

        [PublicAPI]
        public ICurrency Default => _default;

        [PublicAPI]
        public IReadOnlyList<ICurrency> Get()
        {
            return _currencies.Values.ToList();
        }

        [PublicAPI]
        public Option<ICurrency> Get(CurrencyID id)
        {
            return _currencies.Get(id);
        }

        [PublicAPI]
        public Option<ICurrency> Get(string name)
        {
            return _currencies.Get(name);
        }

        [PublicAPI]
        public void Add(ICurrency currency)
        {
            // Set under both keys, so adding another currency with the same ID or name replaces
            // the earlier entry.
            _currencies.Set(currency.ID, currency.Name, currency);
        }

        [PublicAPI]
        public void SetDefault(ICurrency defaultCurrency)
        {
            _default = defaultCurrency;
        }

        /// <summary>
        /// Clear empties the dictionary but keeps _default.
        /// </summary>
        [PublicAPI]
        public void Clear()
        {
            _currencies.Clear();
        }
    }
}
