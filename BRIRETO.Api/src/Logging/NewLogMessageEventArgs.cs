/*
 * Event data for one log message: its category and text, stored as given without null checks.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Logging
{
    public sealed class NewLogMessageEventArgs : GFApiEventArgs
    {
        public NewLogMessageEventArgs(LogCategory category, string message)
        {
            Category = category;
            Message = message;
        }

        public LogCategory Category { get; }
        public string Message { get; }
    }
}
