/*
 * Carries the socket exception, which ConnectionStateMachine wraps around a dropped connection.
 */
using System;

namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal class SocketErrorDisconnectionContext : DisconnectionContext
    {
        public Exception Exception { get; }

        public SocketErrorDisconnectionContext(Exception exception)
        {
            Exception = exception;
        }
    }
}
