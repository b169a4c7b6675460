using System.Collections.Generic;
namespace BRIRETO.Api.Messaging.Notifications
{
    /// <summary>
    /// Manages notification channels
    /// </summary>
    public interface INotificationChannelsApi
    {
        /// <summary>
        /// Gets all available notification channels to send notifications to.
        /// </summary>
        IReadOnlyList<NotificationChannel> Get();

        /// <summary>
        /// Gets a notification channel given its <paramref name="id">
        /// </summary>
        /// <param name="id">
        /// The id of the notification channel to retrieve
        /// </param>
        NotificationChannel Get(ChannelID id);
    }
}
