/*
 * Drives one server connection through its closed, connecting and connected states, each state
 * returning the state that follows it. Every request replaces the current state and, when the
 * state changes, runs the exit and entry steps in a fixed order. The machine re-raises each
 * state's events both as plain events and as GF events with the client as sender. Initialize must
 * run first, because it creates the initial closed state and hooks socket drops to a disconnect.
 */
using System;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine.States;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Users;
using LanguageExt;

namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal class ConnectionStateMachine : IConnectionStateMachine
    {
        private readonly IConnection _connection;
        private readonly ISetCurrentUser _setCurrentUser;
        private readonly ServerType _serverType;
        private IConnectionState _state;
        private ITalriTia _client;

        public bool IsClosed => _state.IsClosed;
        public bool IsConnecting => _state.IsConnecting;
        public bool IsConnected => _state.IsConnected;
        public Option<ConnectionContext> ConnectionContext => _state.ConnectionContext;
        public event Action LoginCompleted;
        public event Action<FailReason> LoginFailed;
        public event Action<DisconnectionContext> Disconnected;
        public event GFApiEventHandler<DisconnectedEventArgs> GFOnDisconnected;
        public event GFApiEventHandler<LoginCompleteEventArgs> GFOnLoginComplete;
        public event GFApiEventHandler<LoginFailedEventArgs> GFOnLoginFailed;

        public ConnectionStateMachine(IConnection connection, ISetCurrentUser setCurrentUser, ServerType serverType)
        {
            _connection = connection;
            _setCurrentUser = setCurrentUser;
            _serverType = serverType;
        }
        
        public void Initialize(ITalriTia client)
        {
            _client = client;
            // The starting closed state gets no OnEntry call and has no disconnection context, so
            // no Disconnected event is raised at start-up.
            _state = new ClosedConnectionState(new ConnectionStateMachineContext(_connection, _setCurrentUser, _serverType), null);
            SignUp(_state);
            _connection.Disconnected += ConnectionDisconnected;
        }
        
        public void OnConnect(ConnectionContext context) => Transition(() => _state.OnConnect(context));
        public void OnDisconnect(DisconnectionContext context) => Transition(() => _state.OnDisconnect(context));
        public void OnLoginProcessed(CurrentUser currentUser) => Transition(() => _state.OnLoginProcessed(currentUser));

        private void ConnectionDisconnected(Exception exception)
        {
            // A socket drop after the machine has already closed is ignored, because a closed
            // state throws when asked to disconnect.
            if (!IsClosed)
            {
                OnDisconnect(new SocketErrorDisconnectionContext(exception));
            }
        }

        /// <summary>
        /// When getNewState throws, for example on a connect while already connected, _state keeps
        /// its old value and no exit or entry step runs.
        /// </summary>
        private void Transition(Func<IConnectionState> getNewState)
        {
            var oldState = _state;
            // _state is set before the old state's OnExit runs, so handlers that re-enter through
            // those events already see the new state, for example IsClosed being true.
            _state = getNewState();
            if (oldState != _state)
            {
                // OnExit runs while the old state is still subscribed, so the login failure that a
                // connecting state raises on exit still reaches subscribers. The new state is
                // subscribed before its OnEntry, so Disconnected from a closed state and
                // LoginCompleted from a connected state are both forwarded.
                oldState.OnExit();
                SignDown(oldState);
                SignUp(_state);
                _state.OnEntry();
            }
        }

        // The state's events are forwarded to the machine's subscribers as they stand when raised (subscribing the
        // machine's delegates themselves would hand over a copy, whose later removal Mono refuses).
        private void SignUp(IConnectionState state)
        {
            state.Disconnected += ForwardDisconnected;
            state.LoginFailed += ForwardLoginFailed;
            state.LoginCompleted += ForwardLoginCompleted;
        }

        private void SignDown(IConnectionState state)
        {
            state.Disconnected -= ForwardDisconnected;
            state.LoginCompleted -= ForwardLoginCompleted;
            state.LoginFailed -= ForwardLoginFailed;
        }

        private void ForwardDisconnected(DisconnectionContext context)
        {
            Disconnected?.Invoke(context);
            RaiseGFDisconnected(context);
        }

        private void ForwardLoginFailed(FailReason reason)
        {
            LoginFailed?.Invoke(reason);
            RaiseGFLoginFailed(reason);
        }

        private void ForwardLoginCompleted()
        {
            LoginCompleted?.Invoke();
            RaiseGFLoginCompleted();
        }
        
        private void RaiseGFLoginFailed(FailReason reason) => GFOnLoginFailed?.Invoke(_client, new LoginFailedEventArgs(reason));
        private void RaiseGFLoginCompleted() => GFOnLoginComplete?.Invoke(_client, new LoginCompleteEventArgs());
        private void RaiseGFDisconnected(DisconnectionContext context) => GFOnDisconnected?.Invoke(_client, CreateDisconnectionEventArgs.Create(context));
    }
    
    /// <summary>
    /// Bundles the connection, the current-user setter and the server type, so each state can
    /// create the next state with the same context.
    /// </summary>
    internal class ConnectionStateMachineContext
    {
        public IConnection Connection { get; }
        public ISetCurrentUser SetCurrentUser { get; }
        public ServerType ServerType { get; }
        
        public ConnectionStateMachineContext(IConnection connection, ISetCurrentUser currentUser, ServerType serverType)
        {
            Connection = connection;
            SetCurrentUser = currentUser;
            ServerType = serverType;
        }
    }

    internal static class CreateDisconnectionEventArgs
    {
        /// <summary>
        /// Picks the reason and message from the context's concrete type. An invalid-state context
        /// is reported as a socket error, and a login error takes its message from the exception.
        /// </summary>
        public static DisconnectedEventArgs Create(DisconnectionContext context)
        {
            switch (context)
            {
                case AdminDisconnectionContext _:
                    return new DisconnectedEventArgs(DisconnectionReason.ByAdmin, null, "Disconnected by admin");
                case AggregateDisconnectionContext _:
                    return new DisconnectedEventArgs(DisconnectionReason.ByAggregate, null, "Disconnected because another connection was disconnected");
                case LoginErrorDisconnectionContext c:
                    return new DisconnectedEventArgs(DisconnectionReason.LoginFailure, c.Exception, c.Exception.Message);
                case LoginRejectedDisconnectionContext c:
                    return new DisconnectedEventArgs(DisconnectionReason.LoginFailure, null, c.Reason.ToString());
                case SocketErrorDisconnectionContext c:
                    return new DisconnectedEventArgs(DisconnectionReason.SocketError, c.Exception, "Socket error");
                case InvalidStateDisconnectionContext _:
                    return new DisconnectedEventArgs(DisconnectionReason.SocketError, null, "Invalid connection state");
                case UserDisconnectionContext _:
                    return new DisconnectedEventArgs(DisconnectionReason.ByUser, null, "Disconnected by user");
                // An unlisted subtype, or a null context, throws rather than producing event args.
                default:
                    throw new ArgumentOutOfRangeException(nameof(context));
            }
        }
    }
}
