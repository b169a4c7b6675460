/*
 * Describes one connection state, with the same flags, context and events as the machine. Each of
 * the three inputs returns an IConnectionState rather than void, so a transition comes back as the
 * state object to hold next. OnEntry and OnExit take no arguments.
 */
using LanguageExt;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Users;
using System;
using BRIRETO.Api.Values.Users;

namespace BRIRETO.Api.Impl.Connection.Machine.States
{
    internal interface IConnectionState
    {
        bool IsClosed { get; }
        bool IsConnecting { get; }

        bool IsConnected { get; }

        Option<ConnectionContext> ConnectionContext { get; }

        event Action LoginCompleted;
        event Action<FailReason> LoginFailed;
        event Action<DisconnectionContext> Disconnected;

        void OnEntry();
        void OnExit();

        IConnectionState OnConnect(ConnectionContext context);
        IConnectionState OnDisconnect(DisconnectionContext disconnectionContext);
        IConnectionState OnLoginProcessed(CurrentUser currentUser);
    }
}
