/*
 * Filters log lines by a flag set of categories and passes the enabled ones, already formatted, to
 * the new-log-message event. Each public Log method formats its arguments first, then WriteLog
 * checks the category before raising. Until SetCategories is called, _categories is None, so every
 * category reads as disabled and nothing is raised.
 */
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Logging;
using BRIRETO.Api.Utils;
using LanguageExt;


namespace BRIRETO.Api.Impl.Logging
{
    internal class ApiLog : IApiLog
    {
        private readonly IRaiseNewLogMessageEvent _raiseNewLogMessageEvent;

        private Option<LogCategory> _categories = Option<LogCategory>.None;
        public bool Core => IsEnabled(LogCategory.Core);
        public bool App => IsEnabled(LogCategory.Application);
        public bool Transport => IsEnabled(LogCategory.Transport);
        public bool Datafeed => IsEnabled(LogCategory.PriceFeed);

        public ApiLog(IRaiseNewLogMessageEvent raiseNewLogMessageEvent)
        {
            _raiseNewLogMessageEvent = raiseNewLogMessageEvent;
        }

        public void LogApp(string item, params object[] pars)
        {
            WriteLog(LogCategory.Application, Format(item, pars));
        }

        public void LogCore(string item, params object[] pars)
        {
            LogCore(Format(item, pars));
        }

        public Unit LogCore(string item)
        {
            WriteLog(LogCategory.Core, item);

            return Unit.Default;
        }

        public void LogTransport(string item, params object[] pars)
        {
            WriteLog(LogCategory.Transport, Format(item, pars));
        }

        public void SetCategories(LogCategory categories)
        {
            // Logged before the assignment, so this line appears only if Core was enabled under
            // the previous categories.
            LogCore("Logging categories: {0}", categories);
            _categories = categories;
        }

        private bool IsEnabled(LogCategory category)
        {
            // A category counts as enabled only when all of its bits are set. Exists is false for
            // None.
            return _categories.Exists(c => (c & category) == category);
        }

        private string Format(string message, params object[] args)
        {
            // With no arguments the text is returned as is, so braces in a plain message are not
            // parsed as format items.
            return args.Length == 0 ? message : string.Format(message, args);
        }

        private void WriteLog(LogCategory category, string message)
        {
            if (IsEnabled(category))
            {
                _raiseNewLogMessageEvent.Raise(category, message);
            }
        }
    }
}
