/*
 * Raises an order fill, given the order and the IFill.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseOrderFilledEvent
    {
        void Raise(IOrder order, IFill fill);
    }
}
