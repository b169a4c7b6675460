/*
 * Keeps a read flag for each notification the client holds and raises events on arrival and on
 * unread-count changes. Register subscribes to the client's notification and login events. A login
 * rebuilds the map with every entry unread, and each arrival adds one unread entry. Notifications
 * without a channel are dropped on both paths, so every stored message has a non-null Channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    public class NotificationStore : IRegisterNotificationObserver, IGetNotifications, IMarkNotificationRead, INotificationReceivedEvent, IUnreadNotificationCountChangedEvent
    {
        private readonly IGetClient _getClient;
        /// <summary>
        /// False means unread; Mark sets an entry to true, and only a login rebuild starts entries
        /// over as unread.
        /// </summary>
        private readonly IDictionary<NotificationMessage, bool> _messageIsReadDictionary
            = new Dictionary<NotificationMessage, bool>();

        public NotificationStore(IGetClient getClient)
        {
            _getClient = getClient;
        }

        public event Action NotificationReceived;
        public event Action UnreadNotificationCountChanged;

        private ITalriTia Client => _getClient.Get();

        public void Register()
        {
            Client.Messaging.Notifications.NotificationMessageReceived += TalriTia_OnNotificationMessageReceived;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
        }

        public IReadOnlyList<NotificationMessage> GetAll()
        {
            return _messageIsReadDictionary.Keys.ToList();
        }

        public IReadOnlyList<NotificationMessage> GetUnread()
        {
            return _messageIsReadDictionary.Where(pair => !pair.Value).Select(pair => pair.Key).ToList();
        }

        public void Mark(NotificationMessage message)
        {
            // Throws KeyNotFoundException for a message that was never stored, including one
            // dropped for having no channel. A repeat mark returns before raising the event.
            if (_messageIsReadDictionary[message])
                return;

            _messageIsReadDictionary[message] = true;
            UnreadNotificationCountChanged?.Invoke();
        }

        private void TalriTia_OnLoginCompleted(ITalriTia api, LoginCompleteEventArgs args)
        {
            _messageIsReadDictionary.Clear();
            foreach (var message in Client.Messaging.Notifications.Get().Where(IsValidNotification))
            {
                _messageIsReadDictionary.Add(message, false);
            }

            UnreadNotificationCountChanged?.Invoke();
        }

        private void TalriTia_OnNotificationMessageReceived(ITalriTia api, NotificationMessageEventArgs e)
        {
            if (!IsValidNotification(e.NotificationMessage))
                return;

            // Add throws ArgumentException if an equal message is already present.
            // NotificationReceived fires before the count change, and a listener reading GetUnread
            // already sees the new entry.
            _messageIsReadDictionary.Add(e.NotificationMessage, false);
            NotificationReceived?.Invoke();
            UnreadNotificationCountChanged?.Invoke();
        }

        private bool IsValidNotification(NotificationMessage notification) => notification.Channel != null;
    }
}
