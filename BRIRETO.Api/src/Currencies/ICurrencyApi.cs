/*
 * Lists currencies, finds one by ID or name, or returns the default one. CurrencyPriceChanged is
 * raised when a price changes.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Currencies
{
    public interface ICurrencyApi
    {
        event GFApiEventHandler<CurrencyPriceChangedEventArgs> CurrencyPriceChanged;

        IReadOnlyList<ICurrency> Get();
        ICurrency Get(CurrencyID id);
        ICurrency Get(string name);
        ICurrency GetDefault();
    }
}
