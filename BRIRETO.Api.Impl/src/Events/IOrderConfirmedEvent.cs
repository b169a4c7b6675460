/*
 * Exposes OrderConfirmed, which carries OrderConfirmedEventArgs.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IOrderConfirmedEvent
    {
        event GFApiEventHandler<OrderConfirmedEventArgs> OrderConfirmed;
    }
}
