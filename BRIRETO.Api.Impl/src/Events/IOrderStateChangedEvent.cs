/*
 * Exposes OrderStateChanged, which carries OrderStateChangedEventArgs.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IOrderStateChangedEvent
    {
        event GFApiEventHandler<OrderStateChangedEventArgs> OrderStateChanged;
    }
}
