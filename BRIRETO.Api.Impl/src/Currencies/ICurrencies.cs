/*
 * Holds currencies with a Default, which SetDefault changes. Lookups by CurrencyID or by name
 * return None on a miss.
 */
using BRIRETO.Api.Currencies;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Api.Impl.Currencies
{
    internal interface ICurrencies
    {
        ICurrency Default { get; }

        IReadOnlyList<ICurrency> Get();
        Option<ICurrency> Get(CurrencyID id);
        Option<ICurrency> Get(string name);

        void Add(ICurrency currency);

        void SetDefault(ICurrency defaultCurrency);

        void Clear();
    }
}
