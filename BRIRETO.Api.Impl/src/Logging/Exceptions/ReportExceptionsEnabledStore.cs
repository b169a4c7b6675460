/*
 * Holds the exception-reporting flag behind separate read and write interfaces. It starts false,
 * and Set returns the value just stored.
 */
namespace BRIRETO.Api.Impl.Logging.Exceptions
{
    class ReportExceptionsEnabledStore : ISetExceptionReporting, IIsExceptionReportingEnabled
    {
        bool _isReportExceptionsEnabled;

        public bool Get()
        {
            return _isReportExceptionsEnabled;
        }

        public bool Set(bool isReportExceptionsEnabled)
        {
            return _isReportExceptionsEnabled = isReportExceptionsEnabled;
        }
    }
}
