/*
 * Exposes OrderFilled, which carries OrderFilledEventArgs.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IOrderFilledEvent
    {
        event GFApiEventHandler<OrderFilledEventArgs> OrderFilled;
    }
}
