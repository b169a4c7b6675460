/*
 * Defines the connection state machine. It exposes the current phase as three flags, an optional
 * ConnectionContext, and login and disconnection events in two forms. Initialize takes an
 * ITalriTia client. Three void inputs report a connect, a disconnect and a processed login.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Users;
using System;
using LanguageExt;
using BRIRETO.Api.Values.Users;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Connection.Sessions;

namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal interface IConnectionStateMachine
    {
        bool IsClosed { get; }
        bool IsConnecting { get; }
        bool IsConnected { get; }

        Option<ConnectionContext> ConnectionContext { get; }

        event Action LoginCompleted;
        event Action<FailReason> LoginFailed;

        event Action<DisconnectionContext> Disconnected;

        /// <summary>
        /// These GF-prefixed events carry EventArgs objects through GFApiEventHandler, next to the
        /// plain Action-based events above.
        /// </summary>
        event GFApiEventHandler<DisconnectedEventArgs> GFOnDisconnected;
        event GFApiEventHandler<LoginCompleteEventArgs> GFOnLoginComplete;
        event GFApiEventHandler<LoginFailedEventArgs> GFOnLoginFailed;

        void Initialize(ITalriTia client);

        void OnConnect(ConnectionContext context);
        void OnDisconnect(DisconnectionContext context);
        void OnLoginProcessed(CurrentUser currentUser);
    }
}
