/*
 * Exposes the public logging surface by delegating each member to a collaborator. Category changes
 * go to IApiLog. The exception-reporting flag is read and written through two separate interfaces.
 * The two public events are forwarded to the objects that raise them. ReportExceptionsEnabledStore
 * implements both flag interfaces, so one instance can back both the getter and the setter.
 */
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Logging;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Impl.Logging.Exceptions;

namespace BRIRETO.Api.Impl.Logging
{
    class LoggingApi : ILoggingApi
    {
        readonly INewLogMessageEvent _newLogMessageEvent;
        readonly IApiErrorEvent _apiErrorEvent;
        readonly IApiLog _log;
        readonly IIsExceptionReportingEnabled _isExceptionReportingEnabled;
        readonly ISetExceptionReporting _setExceptionReporting;
        
        public bool ReportExceptionsEnabled
        {
            get => _isExceptionReportingEnabled.Get();
            set => _setExceptionReporting.Set(value);
        }

        /// <summary>
        /// Handlers are added to and removed from the underlying event holder directly. LoggingApi
        /// keeps no handler list of its own.
        /// </summary>
        public event GFApiEventHandler<NewLogMessageEventArgs> NewMessageLogged
        {
            add => _newLogMessageEvent.NewLogMessage += value;
            remove => _newLogMessageEvent.NewLogMessage -= value;
        }

        public event GFApiEventHandler<ErrorEventArgs> ErrorOccurred
        {
            add => _apiErrorEvent.Error += value;
            remove => _apiErrorEvent.Error -= value;
        }

        public LoggingApi(
            IApiLog log, 
            IIsExceptionReportingEnabled isExceptionReportingEnabled, 
            ISetExceptionReporting setExceptionReporting,
            INewLogMessageEvent newLogMessageEvent,
            IApiErrorEvent apiErrorEvent)
        {
            _newLogMessageEvent = newLogMessageEvent;
            _apiErrorEvent = apiErrorEvent;
            _log = log;
            _isExceptionReportingEnabled = isExceptionReportingEnabled;
            _setExceptionReporting = setExceptionReporting;
        }

        public void SetCategories(LogCategory categories)
        {
            _log.SetCategories(categories);
        }
    }
}
