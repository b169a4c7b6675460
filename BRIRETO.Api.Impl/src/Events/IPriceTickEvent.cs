/*
 * Exposes PriceTick, which shares PriceChangedEventArgs with PriceChanged.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IPriceTickEvent
    {
        event GFApiEventHandler<PriceChangedEventArgs> PriceTick;
    }
}
