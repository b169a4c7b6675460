/*
 * Runs an order connection and a price connection as one logical connection. Connect sends the
 * caller's context to the order machine and the same context with the next port to the price
 * machine. The aggregate reports the login as complete only when both are connected. When either
 * one disconnects or fails its login, every machine still open is closed with an aggregate
 * context, and one disconnection event is raised carrying the original cause. Initialize must come
 * before OnConnect, because the child machines need their client first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Users;
using LanguageExt;

namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal class AggregateConnectionStateMachine : IConnectionStateMachine
    {
        private readonly IPriceConnectionStateMachine _priceMachine;
        private readonly IOrderConnectionStateMachine _orderMachine;
        private ITalriTia _client;
        private bool _isActive;
        
        public bool IsClosed => StateMachines.All(m => m.IsClosed);
        /// <summary>
        /// Reports connecting while at least one machine is still on its way, but not once both are
        /// fully connected.
        /// </summary>
        public bool IsConnecting => IsConnected ? false : StateMachines.Any(m => m.IsConnecting);
        public bool IsConnected => StateMachines.All(m => m.IsConnected);
        public Option<ConnectionContext> ConnectionContext { get; private set; }

        private IEnumerable<IConnectionStateMachine> StateMachines => new IConnectionStateMachine[] { _orderMachine, _priceMachine };
        public event Action LoginCompleted;
        public event Action<FailReason> LoginFailed;
        public event Action<DisconnectionContext> Disconnected;
        public event GFApiEventHandler<DisconnectedEventArgs> GFOnDisconnected;
        public event GFApiEventHandler<LoginCompleteEventArgs> GFOnLoginComplete;
        public event GFApiEventHandler<LoginFailedEventArgs> GFOnLoginFailed;
        
        public AggregateConnectionStateMachine(IPriceConnectionStateMachine priceConnectionStateMachine, IOrderConnectionStateMachine orderConnectionStateMachine)
        {
            _priceMachine = priceConnectionStateMachine;
            _orderMachine = orderConnectionStateMachine;
        }

        /// <summary>
        /// The client is kept as the sender for the GF events and handed on to both child machines.
        /// </summary>
        public void Initialize(ITalriTia client)
        {
            _client = client;
            StateMachines.ForEach(m => m.Initialize(client));
        }

        public void OnConnect(ConnectionContext context)
        {
            // The handlers are attached on the first connect only, so reconnecting does not
            // subscribe them twice and double every event.
            if (!_isActive)
            {
                _isActive = true;
                _priceMachine.LoginCompleted += StateMachine_OnLoginComplete;
                _priceMachine.Disconnected += StateMachine_OnDisconnected;
                _priceMachine.LoginFailed += StateMachine_OnLoginFailed;
                _orderMachine.LoginCompleted += StateMachine_OnLoginComplete;
                _orderMachine.Disconnected += StateMachine_OnDisconnected;
                _orderMachine.LoginFailed += StateMachine_OnLoginFailed;
            }

            ConnectionContext = context;
            _orderMachine.OnConnect(context);
            // For example, a context on port 9000 sends the order machine to 9000 and the price
            // machine to 9001.
            _priceMachine.OnConnect(new ConnectionContextBuilder(context)
                .WithPort(context.Port + 1)
                .Build());
        }

        public void OnDisconnect(DisconnectionContext context)
        {
            // Only open machines are told to disconnect, because a closed state throws when asked
            // to disconnect again.
            StateMachines
                .Where(m => !m.IsClosed)
                .ForEach(m => m.OnDisconnect(context));
        }

        public void OnLoginProcessed(CurrentUser currentUser)
        {
            StateMachines.ForEach(m => m.OnLoginProcessed(currentUser));
        }

        private void StateMachine_OnLoginComplete()
        {
            // Each child raises LoginCompleted on its own, so this check lets the first completion
            // pass silently and raises the client event on the second.
            if (IsConnected)
            {
                RaiseGFOnLoginComplete();
            }
        }

        private void StateMachine_OnDisconnected(DisconnectionContext disconnectionContext)
        {
            DisconnectAggregation(disconnectionContext);
        }
        
        private void StateMachine_OnLoginFailed(FailReason reason)
        {
            // A failed login on either connection takes the other one down too, and this is
            // reported as a rejection with the same reason before the failure itself is raised.
            DisconnectAggregation(new LoginRejectedDisconnectionContext(reason));
            RaiseGFOnLoginFailed(reason);
        }

        private void DisconnectAggregation(DisconnectionContext disconnectionContext)
        {
            // ToList fixes the set of open machines before any of them is closed. Closing one
            // raises its Disconnected event, and that event re-enters this method. For example,
            // when the price socket drops, the order machine is closed here with an aggregate
            // context and re-enters; the nested call then finds both machines closed.
            // GFOnDisconnected therefore goes out with the socket-error context.
            StateMachines
                .Where(m => !m.IsClosed)
                .ToList()
                .IfAny(open =>
                {
                    open.ForEach(m => m.OnDisconnect(new AggregateDisconnectionContext()));
                    RaiseGFOnDisconnected(disconnectionContext);
                });
        }

        private void RaiseGFOnLoginFailed(FailReason reason) => GFOnLoginFailed?.Invoke(_client, new LoginFailedEventArgs(reason));
        private void RaiseGFOnLoginComplete() => GFOnLoginComplete?.Invoke(_client, new LoginCompleteEventArgs());
        private void RaiseGFOnDisconnected(DisconnectionContext context) => GFOnDisconnected?.Invoke(_client, CreateDisconnectionEventArgs.Create(context));
    }

    /// <summary>
    /// Marks a disconnection that the aggregate forced on a machine because its partner went down.
    /// </summary>
    internal class AggregateDisconnectionContext : DisconnectionContext { }
}
