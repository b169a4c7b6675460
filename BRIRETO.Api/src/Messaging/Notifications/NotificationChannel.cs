using BRIRETO.Api.Utils;
using System;

namespace BRIRETO.Api.Messaging.Notifications
{
    /// <summary>
    /// Describes an ID of notification channel
    /// </summary>
    public sealed class ChannelID : ID<ChannelID>
    {
        public ChannelID(int id) : base(id)
        {
        }

        public static ChannelID Create(int id)
        {
            return new ChannelID(id);
        }
    }

    /// <summary>
    /// Describes a notification message channel
    /// </summary>
    public sealed class NotificationChannel
    {
        public NotificationChannel(ChannelID id, String name)
        {
            ID = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>
        /// Unique ID number of the notification message channel
        /// </summary>
        public ChannelID ID { get; }

        /// <summary>
        /// Unique name of the notification message channel
        /// </summary>
        public String Name { get; }

        public override String ToString()
        {
            return Name;
        }
    }
}
