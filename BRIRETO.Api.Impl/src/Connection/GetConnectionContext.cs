/*
 * Reads the current connection context for a server type from that server's connection state
 * machine.
 */
using BRIRETO.Api.Connection;
using LanguageExt;

namespace BRIRETO.Api.Impl.Connection
{
    class GetConnectionContext : IGetConnectionContext
    {
        private readonly IGetConnectionStateMachine _getConnectionStateMachine;

        public GetConnectionContext(IGetConnectionStateMachine getConnectionStateMachine)
        {
            _getConnectionStateMachine = getConnectionStateMachine;
        }

        public Option<ConnectionContext> Get(ServerType serverType)
            => _getConnectionStateMachine.Get(serverType).ConnectionContext;
    }

}
