/*
 * Rebuilds the currency store from a full list of currency messages. The store is cleared first.
 * The currency named as default gets price 1 and becomes Default. Every other currency starts at
 * price 0 until a rate message sets it.
 */
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Currencies;
using JetBrains.Annotations;

namespace BRIRETO.Api.Impl.Currencies
{
    internal class ProcessCurrencies : IProcessCurrencies
    {
        private readonly ICurrencies _currencies;

        public ProcessCurrencies(ICurrencies currencies)
        {
            _currencies = currencies;
        }

        [PublicAPI]
        public void Process(IReadOnlyList<CurrencyMsg> currencyMsgs)
        {
            // The clear comes first, so any currency left out of this list is gone afterwards.
            _currencies.Clear();

            currencyMsgs.NotNull().ForEach(currencyMsg =>
            {
                var id = Api.Currencies.CurrencyID.Create(currencyMsg.ID);
                if (CurrencyFuncs.IsDefault(currencyMsg.Name))
                {
                    var defaultUSD = new Currency(id, currencyMsg.Name, 1);
                    _currencies.SetDefault(defaultUSD);
                    _currencies.Add(defaultUSD);
                }
                else
                {
                    _currencies.Add(new Currency(id, currencyMsg.Name, 0));
                }
            });
        }
    }
}
