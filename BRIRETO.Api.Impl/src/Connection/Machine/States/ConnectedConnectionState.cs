/*
 * The state of a connection that is logged in. Its entry step reports the completed login. Only a
 * disconnect leaves it, going to the closed state with the given cause; a connect or a login
 * result throws.
 */
using System;
using BRIRETO.Api.Users;
using BRIRETO.Api.Values.Users;

namespace BRIRETO.Api.Impl.Connection.Machine.States
{
    internal class ConnectedConnectionState : IConnectionState
    {
        private readonly ConnectionStateMachineContext _context;
        
        public bool IsClosed => false;
        public bool IsConnecting => false;
        public bool IsConnected => true;
        /// <summary>
        /// Returns None, so a connected machine exposes no connection context.
        /// </summary>
        public LanguageExt.Option<Api.Connection.ConnectionContext> ConnectionContext => LanguageExt.Prelude.None;
        public event Action<DisconnectionContext> Disconnected;
        public event Action LoginCompleted;
        public event Action<FailReason> LoginFailed;

        public ConnectedConnectionState(ConnectionStateMachineContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Raised on entry, after the machine has subscribed to it, so the completion reaches the
        /// machine's subscribers.
        /// </summary>
        public void OnEntry() => LoginCompleted?.Invoke();
        public void OnExit() {}
        public IConnectionState OnConnect(Api.Connection.ConnectionContext context) => throw new InvalidOperationException("Already connected");
        public IConnectionState OnDisconnect(DisconnectionContext disconnectionContext) => new ClosedConnectionState(_context, disconnectionContext);
        public IConnectionState OnLoginProcessed(CurrentUser currentUser) => throw new InvalidOperationException("Already connected");
    }
}
