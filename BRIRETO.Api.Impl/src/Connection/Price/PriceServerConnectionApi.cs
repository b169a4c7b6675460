/*
 * Binds the shared server-connection API to the price state machine and reads the price server's
 * current user whenever one is asked for.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Logging;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal class PriceServerConnectionApi : ServerConnectionApi, IPriceServerConnectionApi
    {
        public PriceServerConnectionApi(IPriceConnectionStateMachine stateMachine, IGetCurrentUser getCurrentUser,
            IApiLog log) : base(stateMachine, log, () => getCurrentUser.GetCurrentUser(ServerType.Price))
        {
        }
    }
}
