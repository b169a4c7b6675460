/*
 * Keeps a notification view in step with the notifications of the one channel whose name matches
 * the view's ReceiverName. Attach stores the view, subscribes to notification and login events,
 * and rebuilds the list; Detach unsubscribes and drops the view. Each notification added to the
 * view is marked read, and others are left untouched.
 */
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    public class SingleNotificationPanelPresenter
    {
        private readonly IGetNotifications _getNotifications;
        private readonly IMarkNotificationRead _markNotificationRead;
        private readonly ILoginCompleteEvent _loginCompleteEvent;
        private readonly INotificationReceivedEvent _notificationReceivedEvent;
        private readonly IGetClient _getClient;

        /// <summary>
        /// Set by Attach and nulled by Detach; the handlers dereference it without checks, so they
        /// rely on Detach having unsubscribed them first.
        /// </summary>
        private ISingleNotificationPanelView _view;

        public SingleNotificationPanelPresenter(IGetNotifications getNotifications, IMarkNotificationRead markNotificationRead, ILoginCompleteEvent loginCompleteEvent, INotificationReceivedEvent notificationReceivedEvent, IGetClient getClient)
        {
            _getNotifications = getNotifications;
            _markNotificationRead = markNotificationRead;
            _loginCompleteEvent = loginCompleteEvent;
            _notificationReceivedEvent = notificationReceivedEvent;
            _getClient = getClient;
        }

        private ITalriTia Client => _getClient.Get();

        public void Attach(ISingleNotificationPanelView view)
        {
            _view = view;

            _notificationReceivedEvent.NotificationReceived += OnNotificationReceived;
            _loginCompleteEvent.LoginCompleted += LoginCompleted;

            RestoreMessages();

            // When already connected the list is rebuilt twice. This is harmless because
            // RestoreMessages clears the view before refilling it.
            if (Client.Connection.Aggregate.IsConnected)
                OnLoginComplete();
        }

        public void Detach()
        {
            _notificationReceivedEvent.NotificationReceived -= OnNotificationReceived;
            _loginCompleteEvent.LoginCompleted -= LoginCompleted;
            _view = null;
        }

        private void OnNotificationReceived()
        {
            // For each unread notification, the channel is looked up by ID in the client's channel
            // list. Notifications whose channel is not found are skipped, and those belonging to
            // other channels are left unread.
            foreach (NotificationMessage unreadMessage in _getNotifications.GetUnread())
            {
                var channel = Client.Messaging.Notifications.Channels.Get(unreadMessage.Channel.ID);
                if (channel == null)
                    continue;

                if (!IsRelevantIncomingMessage(channel.Name))
                    continue;

                _view.AddMessage(unreadMessage);
                _markNotificationRead.Mark(unreadMessage);
            }
        }

        private void LoginCompleted(ITalriTia api, GFApiEventArgs arg) => OnLoginComplete();

        private void OnLoginComplete()
        {
            RestoreMessages();
        }

        private void RestoreMessages()
        {
            _view.ClearMessages();

            // Unlike the live path, this filter uses the channel name carried on each notification
            // directly, without looking the channel up by ID.
            _getNotifications.GetAll()
                .Where(notification => IsRelevantIncomingMessage(notification.Channel.Name))
                .ForEach(notification =>
                {
                    _view.AddMessage(notification);
                    _markNotificationRead.Mark(notification);
                });

            _view.RefreshStatus();
        }

        /// <summary>
        /// ReceiverName here holds a channel name. It is compared by exact, case-sensitive string
        /// equality.
        /// </summary>
        private bool IsRelevantIncomingMessage(string fromName) => _view.ReceiverName == fromName;
    }
}
