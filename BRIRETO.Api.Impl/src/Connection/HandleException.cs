/*
 * Routes caught exceptions to two places. Each public overload wraps the exception in a
 * GFException, either a plain one or a SoftwareErrorException. It then raises an API error event
 * with it and, only when exception reporting is enabled, also sends an exception message. The
 * overload that takes a message builds its text from the error text plus a field dump of the
 * message being processed, then goes through the string overload.
 */
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging.Exceptions;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Api.Impl.Connection
{
    interface IHandleException
    {
        void Handle(System.Exception exception);
        void Handle(IMsg msg, System.Exception ex);
        void Handle(string message, System.Exception ex);
    }

    class HandleException : IHandleException
    {
        private readonly ISendExceptionMsg _sendExceptionMsg;
        private readonly IRaiseApiErrorEvent _raiseApiErrorEvent;
        private readonly IIsExceptionReportingEnabled _isExceptionReportingEnabled;

        public HandleException(ISendExceptionMsg sendExceptionMsg, IRaiseApiErrorEvent raiseApiErrorEvent, IIsExceptionReportingEnabled isExceptionReportingEnabled)
        {
            _sendExceptionMsg = sendExceptionMsg;
            _raiseApiErrorEvent = raiseApiErrorEvent;
            _isExceptionReportingEnabled = isExceptionReportingEnabled;
        }

        public void Handle(IMsg msg, System.Exception ex)
        {
            Handle("Error " + ex.Message + " processing " + Dump.FieldsConcrete(msg), ex);
        }

        public void Handle(System.Exception exception)
        {
            // Wraps the exception in a plain GFException and reuses the exception's own Message as
            // the reported text.
            Handle(new GFException(exception), exception.Message);
        }

        public void Handle(string message, System.Exception ex)
        {
            Handle(new SoftwareErrorException(ex), message);
        }

        void Handle(GFException exception, string message)
        {
            // The event is raised whatever the reporting flag says; the flag is read again on
            // every call.
            _raiseApiErrorEvent.Raise(exception);
            if (_isExceptionReportingEnabled.Get())
            {
                _sendExceptionMsg.Send(message, exception);
            }
        }
    }
}
