/*
 * Keeps a ToolStripItem showing the client's connection state as a coloured icon with localized
 * text. The constructor registers the component with its container and subscribes to three events
 * of the aggregate connection: login completed, login failed and disconnected. Each of these
 * events, and each assignment of ConnectionItem, re-reads IsConnected and shows either green
 * Connected or red Disconnected. The yellow Connecting state appears only when a caller invokes
 * SetConnecting, and disposing the component removes the event subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Controls
{
    public partial class ConnectionStatus : Component
    {
        private const string ConnectingText = "Connecting...";
        private const string ConnectedText = "Connected";
        private const string DisconnectedText = "Disconnected";

        /// <summary>
        /// May be null; then no events are subscribed and status changes never update the item.
        /// </summary>
        private readonly ITalriTia _client;
        /// <summary>
        /// Each icon is decoded from its resource stream only on first use and then reused.
        /// </summary>
        private readonly Lazy<Image> _red;
        private readonly Lazy<Image> _yellow;
        private readonly Lazy<Image> _green;

        private bool _isHooked;

        public ConnectionStatus(IContainer container, ITalriTia client)
        {
            _client = client;
            // Adding to the container ties this component's disposal, and so its unsubscription,
            // to the container's disposal.
            container.Add(this);

            InitializeComponent();

            _red = new Lazy<Image>(() => GetIcon(ManifestResourceHelper.Red));
            _yellow = new Lazy<Image>(() => GetIcon(ManifestResourceHelper.Yellow));
            _green = new Lazy<Image>(() => GetIcon(ManifestResourceHelper.Green));

            Hook();
        }

        private System.Windows.Forms.ToolStripItem _connectionItem;
        [Description("ToolStripItem to update")]
        public System.Windows.Forms.ToolStripItem ConnectionItem
        {
            get { return _connectionItem; }
            set
            {
                _connectionItem = value;
                // Refreshes at once so a newly assigned item shows the current state instead of
                // waiting for the next event; assigning null leaves nothing to update.
                UpdateStatus();
            }
        }

        /// <summary>
        /// Unlike the other two states, this one is driven from outside; ConnectionItem must be set
        /// first or this dereferences null.
        /// </summary>
        public void SetConnecting() => SetConnectionItem(_yellow.Value, ConnectingText);
        private void SetConnected() => SetConnectionItem(_green.Value, ConnectedText);
        private void SetDisconnected() => SetConnectionItem(_red.Value, DisconnectedText);

        private void SetConnectionItem(Image icon, string text)
        {
            ConnectionItem.Image = icon;
            ConnectionItem.Text = Resources.Localize(text);
        }

        private void Hook()
        {
            if (_client == null || _isHooked) return;
            _isHooked = true;

            _client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            _client.Connection.Aggregate.LoginFailed += TalriTia_OnLoginFailed;
            _client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
        }

        private void Unhook()
        {
            if (_client == null || !_isHooked) return;
            _client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            _client.Connection.Aggregate.LoginFailed -= TalriTia_OnLoginFailed;
            _client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
        }

        private void TalriTia_OnDisconnected(ITalriTia client, DisconnectedEventArgs args) => UpdateStatus();
        private void TalriTia_OnLoginFailed(ITalriTia client, LoginFailedEventArgs args) => UpdateStatus();
        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs args) => UpdateStatus();

        private void UpdateStatus()
        {
            // Either missing piece makes this a no-op, which covers events that arrive before an
            // item is assigned.
            if (ConnectionItem == null || _client == null) return;

            if (_client.Connection.Aggregate.IsConnected)
                SetConnected();
            else
                SetDisconnected();
        }

        private Image GetIcon(Stream stream)
        {
            // The resource stream and the intermediate Icon are both disposed; only the Bitmap
            // made from them is returned and kept by the Lazy.
            using (stream)
            using (var icon = new Icon(stream))
            {
                return icon.ToBitmap();
            }
        }
    }
}
