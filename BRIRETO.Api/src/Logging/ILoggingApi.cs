/*
 * Raises events for new log messages and errors, and switches exception reporting on or off.
 * SetCategories takes a LogCategory flags value.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Logging
{
    public interface ILoggingApi
    {
        event GFApiEventHandler<NewLogMessageEventArgs> NewMessageLogged;
        event GFApiEventHandler<ErrorEventArgs> ErrorOccurred;
        bool ReportExceptionsEnabled { get; set; }
        void SetCategories(LogCategory categories);
    }
}
