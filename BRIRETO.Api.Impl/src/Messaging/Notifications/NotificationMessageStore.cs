/*
 * Stores current notification messages in a dictionary keyed by message ID; Set replaces the whole
 * map, while Add and Remove edit it in place.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Messaging.Notifications;
using LanguageExt;

namespace BRIRETO.Api.Impl.Messaging.Notifications
{
    internal class NotificationMessageStore : INotificationMessages
    {
        private Dictionary<NotificationMessageID, NotificationMessage> _notifications =
            new Dictionary<NotificationMessageID, NotificationMessage>();

        public void Set(IReadOnlyList<NotificationMessage> messages)
        {
            // ToDictionary throws if two messages share an ID.
            _notifications = messages.ToDictionary(message => message.ID);
        }


        public void Add(NotificationMessage message)
        {
            // Dictionary.Add throws on an ID already present, so an update must remove the old
            // entry before adding.
            _notifications.Add(message.ID, message);
        }

        public void Remove(NotificationMessage message)
        {
            _notifications.Remove(message.ID);
        }

        public IReadOnlyList<NotificationMessage> Get()
        {
            // Copies the values into a new list, so callers get a snapshot.
            return _notifications.Values.ToList();
        }

        public Option<NotificationMessage> Get(NotificationMessageID id) => _notifications.Lookup(id);
        public bool Contains(NotificationMessageID id) => _notifications.ContainsKey(id);
    }
}
