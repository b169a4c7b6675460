/*
 * Hides the base Notifications property with an admin version that adds send, update and remove.
 */
using BRIRETO.Api.Messaging;
using BRIRETO.Api.Internal.Messaging.Notifications;

namespace BRIRETO.Api.Internal.Messaging
{
    public interface IMessagingAdminApi : IMessagingApi
    {
        new INotificationsAdminApi Notifications { get; }
    }
}
