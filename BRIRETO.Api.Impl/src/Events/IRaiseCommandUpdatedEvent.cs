/*
 * Raises a command update, given both the order and the command.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseCommandUpdatedEvent
    {
        void Raise(IOrder order, ICommand command);
    }
}
