/*
 * Finds a client's notification channel by exact, case-sensitive name, re-reading the channel list
 * on each call and returning the default value when none matches.
 */
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Clients.WinForms.Utils
{
    public static class TalriTiaExtensions
    {
        public static NotificationChannel GetNotificationChannel(this ITalriTia client, string name)
            => client.Messaging.Notifications.Channels.Get().FirstOrDefault(c => c.Name == name);
    }
}
