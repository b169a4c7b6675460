/*
 * Exposes UserStatusChanged, which carries UserStatusChangedEventArgs.
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IUserStatusChangedEvent
    {
        event GFApiEventHandler<UserStatusChangedEventArgs> UserStatusChanged;
    }
}
