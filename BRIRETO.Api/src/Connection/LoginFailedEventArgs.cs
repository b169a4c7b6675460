/*
 * Event data for a failed login, carrying the FailReason passed in, stored as given.
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Users;

namespace BRIRETO.Api.Connection
{
    public sealed class LoginFailedEventArgs : GFApiEventArgs
    {
        public LoginFailedEventArgs(FailReason failReason)
        {
            FailReason = failReason;
        }

        public FailReason FailReason { get; }
    }
}
