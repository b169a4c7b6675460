/*
 * The state of a connection that is opening a socket and waiting for the login result. Its entry
 * step opens the socket to the context's host and port. A processed login stores the current user
 * and moves to the connected state. A disconnect moves to the closed state and, for a socket error
 * or a login rejection, reports a failed login during the exit step.
 */
using System;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Users;
using BRIRETO.Api.Values.Users;

namespace BRIRETO.Api.Impl.Connection.Machine.States
{
    internal class ConnectingConnectionState : IConnectionState
    {
        private readonly ConnectionStateMachineContext _context;
        private readonly ConnectionContext _connectionContext;
        /// <summary>
        /// Set only by OnDisconnect. It is null for causes such as a user or aggregate disconnect,
        /// so those exits report no failed login.
        /// </summary>
        private Action _onExit;
        
        public bool IsClosed => false;
        public bool IsConnecting => true;
        public bool IsConnected => false;
        public LanguageExt.Option<ConnectionContext> ConnectionContext => _connectionContext;
        public event Action LoginCompleted;
        public event Action<FailReason> LoginFailed;
        public event Action<DisconnectionContext> Disconnected;

        public ConnectingConnectionState(ConnectionStateMachineContext context, ConnectionContext connectionContext)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _connectionContext = connectionContext ?? throw new ArgumentNullException(nameof(connectionContext));
        }

        public void OnEntry()
        {
            _context.Connection.Open(_connectionContext.Host, _connectionContext.Port);
        }
        
        public void OnExit() 
        {
            _onExit?.Invoke();
        }
        public IConnectionState OnConnect(ConnectionContext context) => throw new InvalidOperationException("Already connecting");

        public IConnectionState OnDisconnect(DisconnectionContext disconnectionContext)
        {
            switch (disconnectionContext)
            {
                case SocketErrorDisconnectionContext _:
                    // A socket that drops while connecting is reported as a Welcome_Failure login
                    // failure.
                    _onExit = () => { LoginFailed?.Invoke(FailReason.Welcome_Failure); };
                    break;
                case LoginRejectedDisconnectionContext loginRejectedDisconnectionContext:
                    _onExit = () => { LoginFailed?.Invoke(loginRejectedDisconnectionContext.Reason); };
                    break;
            }
            // The failure is not raised here but deferred to OnExit, which the machine calls while
            // it is still subscribed to this state.
            return new ClosedConnectionState(_context, disconnectionContext);
        }

        public IConnectionState OnLoginProcessed(CurrentUser currentUser)
        {
            // The user is stored under this machine's server type before the move, so it is
            // already set when the connected state reports LoginCompleted.
            _context.SetCurrentUser.Set(_context.ServerType, currentUser);
            return new ConnectedConnectionState(_context);
        }
    }
}
