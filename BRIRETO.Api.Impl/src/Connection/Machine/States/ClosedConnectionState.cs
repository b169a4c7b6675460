/*
 * The state of a connection that is shut. Its only move is a connect, which leads to the
 * connecting state. Its entry step closes the socket if it is still open, clears the current user
 * for this server type and reports the stored disconnection cause.
 */
using System;
using BRIRETO.Api.Users;
using BRIRETO.Api.Values.Users;

namespace BRIRETO.Api.Impl.Connection.Machine.States
{
    internal class ClosedConnectionState : IConnectionState
    {
        private readonly ConnectionStateMachineContext _context;
        private readonly DisconnectionContext _disconnectionContext;
        
        public bool IsClosed => true;
        public bool IsConnecting => false;
        public bool IsConnected => false;
        public LanguageExt.Option<Api.Connection.ConnectionContext> ConnectionContext => LanguageExt.Prelude.None;
        public event Action<DisconnectionContext> Disconnected;
        public event Action LoginCompleted;
        public event Action<FailReason> LoginFailed;
        
        public ClosedConnectionState(ConnectionStateMachineContext context, DisconnectionContext disconnectionContext)
        {
            _context = context;
            _disconnectionContext = disconnectionContext;
        }

        public void OnEntry()
        {
            // The socket is closed only if it is still open, so entering after the remote side has
            // already dropped does not close it a second time.
            if (_context.Connection.IsOpen)
            {
                _context.Connection.Close("by request");
            }
            _context.SetCurrentUser.Clear(_context.ServerType);
            // The cause stored at construction travels with the event, for example a socket error
            // or a user disconnect.
            Disconnected?.Invoke(_disconnectionContext);
        }

        public void OnExit() {}

        public IConnectionState OnConnect(Api.Connection.ConnectionContext context) => 
            new ConnectingConnectionState(_context, context);

        /// <summary>
        /// A second disconnect is an error here; callers check IsClosed before disconnecting.
        /// </summary>
        public IConnectionState OnDisconnect(DisconnectionContext context) => 
            throw new InvalidOperationException("Already closed");

        public IConnectionState OnLoginProcessed(CurrentUser currentUser) => 
            throw new InvalidOperationException("Can't initialize when closed");
    }
}
