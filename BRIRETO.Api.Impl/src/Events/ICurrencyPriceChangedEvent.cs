/*
 * Exposes CurrencyPriceChanged, delivered with CurrencyPriceChangedEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface ICurrencyPriceChangedEvent
    {
        event GFApiEventHandler<CurrencyPriceChangedEventArgs> CurrencyPriceChanged;
    }
}
