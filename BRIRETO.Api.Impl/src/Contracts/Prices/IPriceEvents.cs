/*
 * Collects one PricePair per Contract, with a Count, an Option lookup, Add, and two ways to clear.
 */
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Currencies;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
    internal interface IPriceEvents
    {
        int Count { get; }

        Option<PricePair> Get(Contract contract);

        void Add(Contract key, PricePair pricePair);
        void Clear();
        /// <summary>
        /// Unlike Clear, this returns an IDictionary keyed by Contract.
        /// </summary>
        IDictionary<Contract, PricePair> ClearDictionary();
    }
}
