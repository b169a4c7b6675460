/*
 * Keeps notification channels indexed both by ChannelID and by name in one double-keyed
 * dictionary, so either key finds the same channel.
 */
using System.Collections.Generic;
using BRIRETO.Api.Impl.Utils.Structures;
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Api.Impl.Messaging.Notifications.Channels
{
    internal class NotificationChannels : INotificationChannels
    {
        private readonly IDoubleKeyedDictionary<ChannelID, string, NotificationChannel> _channels =
            new DoubleKeyedDictionary<ChannelID, string, NotificationChannel>();

        public void Clear()
        {
            _channels.Clear();
        }

        public IReadOnlyList<NotificationChannel> Get()
        {
            return _channels.Values.ToReadOnlyList();
        }

        /// <summary>
        /// Both lookups return an Option, so callers must handle a channel that is not registered.
        /// </summary>
        public LanguageExt.Option<NotificationChannel> Get(ChannelID id) => _channels.Get(id);

        public LanguageExt.Option<NotificationChannel> Get(string name) => _channels.Get(name);

        public void Add(NotificationChannel notificationChannel)
        {
            // Registers the channel under its ID and its Name in one call, so both lookups see it.
            _channels.Set(notificationChannel.ID, notificationChannel.Name, notificationChannel);
        }
    }
}
