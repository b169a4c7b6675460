/*
 * Fixes the shared connection state machine to the order connection and ServerType.Order, so the
 * current user is stored under the order server.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal class OrderConnectionStateMachine : ConnectionStateMachine, IOrderConnectionStateMachine
    {
        public OrderConnectionStateMachine(IOrderConnection orderConnection, ISetCurrentUser setCurrentUser)
            : base(orderConnection, setCurrentUser, ServerType.Order)
        {
        }
    }
}
