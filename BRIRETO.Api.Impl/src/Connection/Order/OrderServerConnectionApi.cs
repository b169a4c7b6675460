/*
 * Binds the shared server-connection API to the order state machine and reads the order server's
 * current user each time one is requested.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Logging;

namespace BRIRETO.Api.Impl.Connection.Order
{
    internal class OrderServerConnectionApi : ServerConnectionApi, IOrderServerConnectionApi
    {
        public OrderServerConnectionApi(IOrderConnectionStateMachine orderConnectionStateMachine,
            IGetCurrentUser getCurrentUser, IApiLog log) : base(orderConnectionStateMachine, log, () => getCurrentUser.GetCurrentUser(ServerType.Order))
        {
        }
    }
}
