/*
 * Raises a user status change; the parameter is named status but is typed User.
 */
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseUserStatusChangedEvent
    {
        void Raise(User status);
    }
}
