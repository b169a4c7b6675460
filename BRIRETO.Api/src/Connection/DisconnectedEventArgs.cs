/*
 * Carries the details of a disconnection to event handlers: a reason that must be a defined
 * DisconnectionReason value, an optional exception and a required message.
 */
using System;

using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Connection
{
    public sealed class DisconnectedEventArgs : GFApiEventArgs
    {
        public DisconnectedEventArgs(DisconnectionReason reason, Exception exception, string message)
        {
            if (!Enum.IsDefined(typeof(DisconnectionReason), reason))
            {
                throw new System.ComponentModel.InvalidEnumArgumentException(
                    nameof(reason), (int)reason, typeof(DisconnectionReason));
            }

            Reason = reason;
            Exception = exception;
            // Exception may be null, but a null message throws ArgumentNullException.
            Message = message ?? throw new ArgumentNullException(nameof(message));
        }

        public DisconnectionReason Reason { get; }

        public Exception Exception { get; }

        public string Message { get; }
    }
}
