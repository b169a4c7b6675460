/*
 * Carries the login failure reason; a connecting state raises LoginFailed with it on exit.
 */
using BRIRETO.Api.Values.Users;

namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal class LoginRejectedDisconnectionContext : DisconnectionContext
    {
        public FailReason Reason { get; }
        
        public LoginRejectedDisconnectionContext(FailReason reason)
        {
            Reason = reason;
        }
    }
}
