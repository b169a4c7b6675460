/*
 * Carries the exception behind a login error; CreateDisconnectionEventArgs uses it for both the
 * exception and the message.
 */
using System;
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal class LoginErrorDisconnectionContext : DisconnectionContext
    {
        public Exception Exception { get; }

        public LoginErrorDisconnectionContext(Exception exception)
        {
            Exception = exception;
        }
    }
}
