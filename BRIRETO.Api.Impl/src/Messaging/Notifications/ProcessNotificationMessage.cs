/*
 * Applies incoming notification status messages to the message store and raises received or
 * removed events to match. A message ID decides whether the message is new or already stored, and
 * the deleted flag chooses between add, replace, remove or ignore. ProcessInit loads a full
 * snapshot without raising events. The only error string returned is for a channel ID that is set
 * but not registered.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Messaging.Notifications.Channels;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Msgs.Order.Received.Messages;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using NotificationMessage = BRIRETO.Api.Messaging.Notifications.NotificationMessage;

namespace BRIRETO.Api.Impl.Messaging.Notifications
{
    internal class ProcessNotificationMessage : IProcessNotificationMessage
    {
        private readonly INotificationChannels _channels;
        private readonly INotificationMessages _notificationMessages;
        private readonly IRaiseNotificationMessageReceivedEvent _raiseNotificationMessageReceivedEvent;
        private readonly IRaiseNotificationMessageRemovedEvent _raiseNotificationMessageRemovedEvent;

        public ProcessNotificationMessage(INotificationChannels channels,
                                          INotificationMessages notificationMessages,
                                          IRaiseNotificationMessageReceivedEvent raiseNotificationMessageRecivedEvent,
                                          IRaiseNotificationMessageRemovedEvent raiseNotificationMessageRemovedEvent)
        {
            _channels = channels;
            _notificationMessages = notificationMessages;
            _raiseNotificationMessageReceivedEvent = raiseNotificationMessageRecivedEvent;
            _raiseNotificationMessageRemovedEvent = raiseNotificationMessageRemovedEvent;
        }

        public Option<string> Process(NotificationStatusMsg msg)
        {
            // if no valid channel ID is found then raise a notification message anyway
            var channelID = Prelude.Optional(msg.ChannelID).Map(ChannelID.Create);

            // Bind keeps None when no ID was given and also turns an unregistered ID into None;
            // the check below tells these two cases apart.
            Option<NotificationChannel> channel = channelID.Bind(_channels.Get);

            if (channelID.IsSome && channel.IsNone)
            {
                // The string converts implicitly to Some. For example, ChannelID 7 with text "hi"
                // returns "Channel not found, Message: 7, hi", and nothing is stored or raised.
                return $"Channel not found, Message: {msg.ChannelID}, {msg.Message}";
            }

            // Reached only when there is no channel ID or the channel is known. With no ID,
            // ValueUnsafe gives null and the notification is kept without a channel.
            return Process(channel.ValueUnsafe(), msg);
        }

        private Option<string> Process(NotificationChannel channel, NotificationStatusMsg msg)
        {
            // Four cases by stored entry and IsDeleted: stored and live is replaced, stored and
            // deleted is removed, new and deleted is ignored, new and live is added.
            return _notificationMessages.Get(NotificationMessageID.Create(msg.ID))
                .Match(notification => !msg.IsDeleted
                           ? UpdateNotification(msg, notification)
                           : DeleteNotification(notification)
                     , () => msg.IsDeleted ? Option<string>.None : AddNotification(channel, msg));
        }

        private Option<string> AddNotification(NotificationChannel channel, NotificationStatusMsg msg)
        {
            var notification = ToDomain(channel, msg);
            _notificationMessages.Add(notification);
            _raiseNotificationMessageReceivedEvent.Raise(notification);

            return Prelude.None;
        }

        private Option<string> UpdateNotification(NotificationStatusMsg message, NotificationMessage notification)
        {
            // Removing first keeps the store's Add from meeting a duplicate ID, and subscribers
            // see a removed event and then a received event. The update reuses the stored
            // notification's channel.
            DeleteNotification(notification);
            AddNotification(notification.Channel, message);

            return Prelude.None;
        }

        private Option<string> DeleteNotification(NotificationMessage notification)
        {
            _notificationMessages.Remove(notification);
            _raiseNotificationMessageRemovedEvent.Raise(notification);

            return Prelude.None;
        }

        public void ProcessInit(IReadOnlyList<NotificationStatusMsg> messages)
        {
            // Replaces the whole store from a snapshot, drops deleted entries and raises no
            // events.
            _notificationMessages.Set(messages.Where(msg => !msg.IsDeleted).Select(ToDomain).ToList());
        }

        public NotificationMessage ToDomain(NotificationStatusMsg msg)
        {
            // Unlike Process, a missing or unregistered channel ID raises no error here; the
            // channel comes out null.
            return ToDomain(Prelude.Optional(msg.ChannelID)
                                .Map(ChannelID.Create)
                                .Bind(_channels.Get)
                                .ValueUnsafe(),
                            msg);
        }

        private NotificationMessage ToDomain(NotificationChannel channel, NotificationStatusMsg msg)
        {
            return new NotificationMessage(NotificationMessageID.Create(msg.ID),
                                           msg.Message,
                                           msg.Timestamp,
                                           channel,
                                           msg.IsAlert,
                                           msg.Expiration);
        }
    }
}
