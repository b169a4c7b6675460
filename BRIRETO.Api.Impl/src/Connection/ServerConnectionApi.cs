/*
 * Base class for the per-server connection APIs. It reports status by reading the shared state
 * machine. It forwards the three event subscriptions straight to that machine's events. It fetches
 * the current user through a delegate on each access, so the value is always current. Connect
 * checks the user name, logs the target and hands the context to the state machine. Disconnect
 * sends a user disconnect only when the connection is not already closed.
 */
using System;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Connection
{
    internal abstract class ServerConnectionApi : IServerConnectionApi
    {
        protected IConnectionStateMachine ConnectionStateMachine { get; }
        private readonly IApiLog _log;
        private readonly Func<Option<CurrentUser>> _getCurrentUser;

        public bool IsConnected => ConnectionStateMachine.IsConnected;
        public bool IsClosed => ConnectionStateMachine.IsClosed;
        public bool IsConnecting => ConnectionStateMachine.IsConnecting;
        /// <summary>
        /// ValueUnsafe gives the default value, null here, when there is no current user, instead
        /// of throwing.
        /// </summary>
        public CurrentUser CurrentUser => _getCurrentUser().ValueUnsafe();
        /// <summary>
        /// True only when a user is present and that user is an admin; with no user it is false.
        /// </summary>
        public bool IsAdmin => _getCurrentUser().Where(user => user.IsAdmin).IsSome;
        /// <summary>
        /// Handlers are stored on the state machine's event, so a subscription made here is the
        /// same as one made on the machine.
        /// </summary>
        public event GFApiEventHandler<LoginFailedEventArgs> LoginFailed
        {
            add => ConnectionStateMachine.GFOnLoginFailed += value;
            remove => ConnectionStateMachine.GFOnLoginFailed -= value;
        }
        public event GFApiEventHandler<LoginCompleteEventArgs> LoginCompleted
        {
            add => ConnectionStateMachine.GFOnLoginComplete += value;
            remove => ConnectionStateMachine.GFOnLoginComplete -= value;
        }
        public event GFApiEventHandler<DisconnectedEventArgs> Disconnected
        {
            add => ConnectionStateMachine.GFOnDisconnected += value;
            remove => ConnectionStateMachine.GFOnDisconnected -= value;
        }

        protected ServerConnectionApi(IConnectionStateMachine connectionStateMachine, IApiLog log, Func<Option<CurrentUser>> getCurrentUser)
        {
            ConnectionStateMachine = connectionStateMachine;
            _log = log;
            _getCurrentUser = getCurrentUser;
        }

        public virtual void Connect(ConnectionContext context)
        {
            // A null or empty user name throws before anything is logged or the state machine is
            // touched; host and port are not checked here.
            if (string.IsNullOrEmpty(context.UserName))
            {
                throw new ArgumentNullException("UserName");
            }
            _log.LogApp($"Connecting to {context.Host}:{context.Port} with {context.UserName}");
            ConnectionStateMachine.OnConnect(context);
        }

        public void Disconnect()
        {
            // Once closed, further calls do nothing.
            if (!IsClosed)
            {
                ConnectionStateMachine.OnDisconnect(new UserDisconnectionContext());
            }
        }
    }
}
