/*
 * Handles a read-only list of CurrencyMsg values in a single void Process call.
 */
using BRIRETO.Api.Msgs.Currencies;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Currencies
{
    internal interface IProcessCurrencies
    {
        void Process(IReadOnlyList<CurrencyMsg> currencyMsgs);
    }
}
