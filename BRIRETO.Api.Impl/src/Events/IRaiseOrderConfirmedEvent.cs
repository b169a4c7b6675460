/*
 * Raises an order confirmation, passing the earlier OrderID along with the order.
 */
using BRIRETO.Api.Orders;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseOrderConfirmedEvent
    {
        void Raise(IOrder order, OrderID oldOrderID);
    }
}
