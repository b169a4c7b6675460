/*
 * Event data carrying the user whose status changed, stored without a null check.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Users
{
    public sealed class UserStatusChangedEventArgs: GFApiEventArgs
    {
        public UserStatusChangedEventArgs(User user)
        {
            User = user;
        }

        public User User { get; }
    }
}
