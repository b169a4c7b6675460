/*
 * Raises a currency price change with the currency and its IPrice.
 */
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseCurrencyPriceChangedEvent
    {
        void Raise(ICurrency currency, IPrice price);
    }
}
