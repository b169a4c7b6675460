/*
 * Feeds notifications from the store into a notification panel view and sends outgoing ones
 * through the client. Attach keeps the view, subscribes to login-completed and
 * notification-received events, and immediately replays every stored notification. Detach removes
 * both subscriptions before dropping the view, so no handler runs against a null view. Each
 * message shown is first marked read in the store, which is why the received handler can walk
 * GetUnread and pick up only messages not yet displayed. Channels named in DisabledChannelNames
 * are left out of the channel list and the displayed messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    public class NotificationPanelPresenter
    {
        private readonly INotificationReceivedEvent _notificationReceivedEvent;
        private readonly IGetNotifications _getNotifications;
        private readonly ILoginCompleteEvent _loginCompleteEvent;
        private readonly IMarkNotificationRead _markNotificationRead;
        private readonly ICreateSingleNotificationPanel _createSingleNotificationPanel;
        private readonly IGetClient _getClient;
        private INotificationPanelView _view;

        public NotificationPanelPresenter(INotificationReceivedEvent notificationReceivedEvent, IGetNotifications getNotifications, ILoginCompleteEvent loginCompleteEvent, IMarkNotificationRead markNotificationRead, ICreateSingleNotificationPanel createSingleNotificationPanel, IGetClient getClient)
        {
            _notificationReceivedEvent = notificationReceivedEvent;
            _getNotifications = getNotifications;
            _loginCompleteEvent = loginCompleteEvent;
            _markNotificationRead = markNotificationRead;
            _createSingleNotificationPanel = createSingleNotificationPanel;
            _getClient = getClient;
        }

        private IGFAdminClient Client => _getClient.Get();

        /// <summary>
        /// Built anew on each access; a channel is hidden only when its name equals one of these
        /// strings exactly.
        /// </summary>
        private string[] DisabledChannelNames => new string[] { "Dow Jones Headlines" };

        private bool IsEnabledChannel(string channelName) => !DisabledChannelNames.Contains(channelName);

        public void Attach(INotificationPanelView view)
        {
            _view = view;

            _loginCompleteEvent.LoginCompleted += RestoreMessages;
            _notificationReceivedEvent.NotificationReceived += OnNotificationReceived;
            RestoreMessages();
        }

        public void Detach()
        {
            _loginCompleteEvent.LoginCompleted -= RestoreMessages;
            _notificationReceivedEvent.NotificationReceived -= OnNotificationReceived;
            _view = null;
        }

        public SingleMessagingPanel CreateSingleChatPanel(string receiver)
            => _createSingleNotificationPanel.Create(receiver);

        public void SendNotification(ChannelID channelID, string text)
            => Client.Messaging.Notifications.Send(text, channelID);

        public IReadOnlyList<NotificationChannel> GetChannels()
            => Client.Messaging.Notifications.Channels.Get().Where(channel => IsEnabledChannel(channel.Name)).ToList();

        /// <summary>
        /// Adapts the login event's signature to the parameterless restore.
        /// </summary>
        private void RestoreMessages(ITalriTia api, GFApiEventArgs arg) => RestoreMessages();

        private void RestoreMessages()
        {
            // Clearing first keeps a login that happens while attached from showing the same
            // notifications twice.
            _view.ClearMessages();
            foreach (var notificationMessage in _getNotifications.GetAll().Where(n => IsEnabledChannel(n.Channel.Name)))
            {
                AddMessage(notificationMessage);
            }

            _view.RefreshDests();
        }

        private void OnNotificationReceived()
        {
            foreach (var message in _getNotifications.GetUnread())
            {
                // A null channel yields a null name, which matches no disabled name and so counts
                // as enabled. Messages on disabled channels are never marked read, so they stay
                // unread and are skipped again on every later notification.
                if (!IsEnabledChannel(message.Channel?.Name))
                    continue;

                _view.SetHot();

                Hub.PlaySound($"Channel {message.Channel}");
                AddMessage(message);
            }
        }

        private void AddMessage(NotificationMessage message)
        {
            // Marking before display keeps the next OnNotificationReceived pass from adding this
            // message again.
            _markNotificationRead.Mark(message);
            _view.AddIncomingMessage(message);
        }
    }
}
