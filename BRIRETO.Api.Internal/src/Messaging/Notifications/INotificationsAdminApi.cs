/*
 * Send posts a message to a ChannelID. Update and Remove address an existing message by
 * NotificationMessageID. expiration is nullable in both Send and Update.
 */
using System;
using BRIRETO.Api.Messaging.Notifications;


namespace BRIRETO.Api.Internal.Messaging.Notifications
{
    public interface INotificationsAdminApi : INotificationsApi
    {
        void Send(string message, ChannelID notificationChannelID, DateTime? expiration, bool isAlert);
        void Update(NotificationMessageID messageID, string message, DateTime? expiration, bool isAlert);
        void Remove(NotificationMessageID messageID);
    }
}
