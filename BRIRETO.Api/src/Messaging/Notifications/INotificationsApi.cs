using System.Collections.Generic;
using BRIRETO.Api.Utils;
namespace BRIRETO.Api.Messaging.Notifications
{
    /// <summary>
    /// Manages push notifications
    /// </summary>
    public interface INotificationsApi
    {
        /// <summary>
        /// Channel api    
        /// </summary>
        INotificationChannelsApi Channels { get; }

        /// <summary>
        /// Occurs when a new <c>NotificationMessage</c> has arrived.
        /// </summary>
        event GFApiEventHandler<NotificationMessageEventArgs> NotificationMessageReceived;

        /// <summary>
        /// Occurs when a new <c>NotificationMessage</c> has been removed.
        /// </summary>
        event GFApiEventHandler<NotificationMessageEventArgs> NotificationMessageRemoved;

        /// <summary>
        /// Gets active notification messages
        /// </summary>
        IReadOnlyList<NotificationMessage> Get();

        /// <summary>
        /// Sends the message into the specified channel 
        /// </summary>
        /// <param name="message">
        /// The message to be sent over the channel 
        /// </param>
        /// <param name="notificationChannelID">
        /// The channel id into which the message will be sent
        /// </param> 
        void Send(string message, ChannelID notificationChannelID);
    }
}
