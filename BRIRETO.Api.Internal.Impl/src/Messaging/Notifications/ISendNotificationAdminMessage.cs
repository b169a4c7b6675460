/*
 * Declares the admin-only notification operations of sending to a channel, updating or removing an
 * existing message by ID. Expiration is optional.
 */
using System;
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Api.Internal.Impl.Messaging.Notifications
{
    internal interface ISendNotificationAdminMessage
    {
        void Send(string message, ChannelID notificationChannelID, DateTime? expiration, bool isAlert);
        void Update(NotificationMessageID messageID, string message, DateTime? expiration, bool isAlert);
        void Remove(NotificationMessageID messageID);
    }
}
