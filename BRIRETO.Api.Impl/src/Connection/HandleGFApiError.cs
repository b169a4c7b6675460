/*
 * Routes API errors to the core log, to an ApiError event and, when exception reporting is
 * enabled, to an exception message sent out through ISendExceptionMsg.
 */
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Logging.Exceptions;
using BRIRETO.Api.Msgs;
using static BRIRETO.Dump;

namespace BRIRETO.Api.Impl.Connection
{
    internal class HandleGFApiError : IHandleGFApiError
    {
        private readonly ISendExceptionMsg _sendExceptionMsg;
        private readonly IRaiseApiErrorEvent _raiseApiErrorEvent;
        private readonly IIsExceptionReportingEnabled _isExceptionReportingEnabled;
        private readonly IApiLog _log;

        public HandleGFApiError(ISendExceptionMsg sendExceptionMsg, IRaiseApiErrorEvent raiseApiErrorEvent, IIsExceptionReportingEnabled isExceptionReportingEnabled, IApiLog log)
        {
            _sendExceptionMsg = sendExceptionMsg;
            _raiseApiErrorEvent = raiseApiErrorEvent;
            _isExceptionReportingEnabled = isExceptionReportingEnabled;
            _log = log;
        }

        public void Handle(IMsg msg, System.Exception ex)
        {
            // Includes the concrete fields of the message that failed in the error text.
            Handle($"Error processing {FieldsConcrete(msg)}: {ex}", ex);
        }

        public void Handle(string error)
        {
            // Only this plain-text path writes to the core log; the exception paths raise and
            // report without logging.
            _log.LogCore(error);
            if (_isExceptionReportingEnabled.Get())
            {
                _sendExceptionMsg.Send(error);
            }
            // Raised whether or not reporting is enabled.
            _raiseApiErrorEvent.Raise(new GFException(error));
        }

        public void Handle(System.Exception exception)
        {
            // The exception's own message becomes the reported text.
            Handle(new GFException(exception), exception.Message);
        }

        public void Handle(string message, System.Exception ex)
        {
            // Wrapped as a software error instead of a plain GFException, with the caller's text
            // as the reported message.
            Handle(new SoftwareErrorException(ex), message);
        }

        private void Handle(GFException exception, string message)
        {
            // The event is raised before the optional report is sent.
            _raiseApiErrorEvent.Raise(exception);

            if (_isExceptionReportingEnabled.Get())
            {
                _sendExceptionMsg.Send(message, exception);
            }
        }
    }
}
