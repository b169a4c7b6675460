/*
 * Connects the API client and, when enabled, retries automatically after a socket-error disconnect
 * while a dialog counts the attempts. Register wires the handlers and must be called before
 * Connect. Each reconnect cycle has its own CancellationTokenSource, so a successful login, a
 * final failure or closing the dialog can end that cycle.
 */
using System;
using System.Threading;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Users;
using BRIRETO.Clients.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class ApiReconnecter
    {
        private ITalriTia _client = null!;
        public ConnectionContext ConnectionContext { get; private set; } = null!;

        private bool _shouldAutoReconnect;
        private CancellationTokenSource? _cts;

        private GFApiEventHandler<LoginFailedEventArgs> _loginFailed = null!;

        public void Register(ITalriTia client, GFApiEventHandler<LoginFailedEventArgs> loginFailed)
        {
            _client = client;
            _loginFailed = loginFailed;
            client.Connection.Aggregate.LoginCompleted += (talriTia, args) => EndReconnect();
            client.Connection.Aggregate.LoginFailed += (talriTia, args) =>
            {
                // Retries only a welcome failure during a live, uncancelled cycle; any other
                // failure ends the cycle and is passed to the caller's handler.
                if (_shouldAutoReconnect && args.FailReason == FailReason.Welcome_Failure &&
                    _cts?.IsCancellationRequested == false)
                {
                    Reconnect();
                    return;
                }

                EndReconnect();
                _loginFailed.Invoke(talriTia, args);
            };
            client.Connection.Aggregate.Disconnected += (talriTia, args) =>
            {
                // A new cycle needs auto-reconnect, a socket error and no cycle still running, so
                // a null or cancelled token source lets it start.
                if (!_shouldAutoReconnect || args.Reason != DisconnectionReason.SocketError || _cts?.IsCancellationRequested == false)
                    return;

                _cts = new CancellationTokenSource();
                AutoReconnectingDialogStore.Show(EndReconnect);
                Reconnect();
            };
        }

        private void Reconnect()
        {
            if (_client.Connection.Aggregate.IsClosed)
            {
                AutoReconnectingDialogStore.IncAttempt();
                // The one-second delay uses the cycle's token, so EndReconnect also drops an
                // attempt that is still pending.
                _client.Threading.BeginDelayedInvoke(TimeSpan.FromSeconds(1),
                    () => _client.Connection.Aggregate.Connect(ConnectionContext), _cts!.Token);
            }
        }

        public void Connect(ConnectionContext context, bool shouldAutoReconnect)
        {
            ConnectionContext = context;
            _shouldAutoReconnect = shouldAutoReconnect;
            _client.Connection.Aggregate.Connect(context);
        }

        private void EndReconnect()
        {
            _cts?.Cancel();
            // A connect still in progress is torn down so it cannot complete after the cycle has
            // ended.
            if (_client.Connection.Aggregate.IsConnecting)
                _client.Connection.Aggregate.Disconnect();
            AutoReconnectingDialogStore.Hide();
        }
    }
}
