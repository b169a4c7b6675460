/*
 * Raises an order state change, passing the previous OrderState.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseOrderStateChangedEvent
    {
        void Raise(IOrder order, OrderState oldOrderState);
    }
}
