/*
 * Public read access to the notification channels, delegating to the shared channel store.
 */
using System.Collections.Generic;
using BRIRETO.Api.Messaging.Notifications;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Messaging.Notifications.Channels
{
    internal class NotificationChannelsApi : INotificationChannelsApi
    {
        private readonly INotificationChannels _channels;
        
        public NotificationChannelsApi(INotificationChannels channels)
        {
            _channels = channels;
        }

        public IReadOnlyList<NotificationChannel> Get() => _channels.Get();

        public NotificationChannel Get(ChannelID id)
        {
            // ValueUnsafe unwraps the Option without a check, giving the default value (null) when
            // no channel has this ID.
            return _channels.Get(id).ValueUnsafe();
        }
    }
}
