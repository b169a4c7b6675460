/*
 * Declares the contract for hard-cancelling a single order by its OrderID.
 */
using BRIRETO.Api.Orders;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    internal interface ISendHardCancelCommand
    {
        void HardCancel(OrderID orderID);
    }
}
