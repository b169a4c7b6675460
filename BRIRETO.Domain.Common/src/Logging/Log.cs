/*
 * Static logging front end that sends every write to one ILogImpl, which is created on first use
 * as an InternalLogImpl unless Initialize installs another. Writes pass a severity filter, and any
 * exception the implementation throws goes to DumpException instead of reaching the caller.
 * CurrentLogicalThread and the Context are per thread, while the implementation, the dump guard
 * and the two switches are shared statics.
 */
using System;

namespace BRIRETO.Domain.Common.Logging
{
    public static class Log
    {
        /// <summary>
        /// ThreadStatic gives each thread its own value, which starts as null on every thread.
        /// </summary>
        [ThreadStatic]
        public static string CurrentLogicalThread;

        [ThreadStatic]
        private static Context _threadContext;

        /// <summary>
        /// Guard that stops DumpException from re-entering itself when reporting a failure causes
        /// another failure.
        /// </summary>
        private static bool _isDumpingException;
        private static ILogImpl _logImpl;

        public static bool WritePerformanceInfo = false;
        public static bool EnableConsoleOutput = true;

        public static Context ThreadContext
        {
            get
            {
                // Created on the first access on each thread, so threads never share a Context.
                return _threadContext ?? (_threadContext = new Context());
            }
        }

        private static ILogImpl LogImpl
        {
            get
            {
                return _logImpl ?? (_logImpl = new InternalLogImpl());
            }
        }

        public static void Initialize(ILogImpl logImpl)
        {
            if (logImpl == null)
                throw new ArgumentNullException(nameof(logImpl));
            // The old implementation is stopped before it is replaced. On the first call _logImpl
            // is null, so nothing is stopped and no default is created just to be discarded.
            _logImpl?.Stop();
            _logImpl = logImpl;
        }

        public static void Start()
        {
            Start("Log");
        }

        public static void Start(string path)
        {
            LogImpl.Start(path);
        }

        public static void Stop()
        {
            LogImpl.Stop();
        }

        public static void WriteLine(string format, params object[] args)
        {
            WriteLine(Severity.Dbg, format, args);
        }

        public static void WriteLine(Severity severity, string format, params object[] args)
        {
            // && binds tighter than ||, so Quiet is always dropped and Prf is dropped only while
            // WritePerformanceInfo is false.
            if (severity == Severity.Quiet || severity == Severity.Prf && !WritePerformanceInfo)
                return;
            try
            {
                LogImpl.WriteLine(severity, format, args);
            }
            catch (Exception e)
            {
                DumpException(e);
            }
        }

        public static void Dbg(string line)
        {
            WriteLine(Severity.Dbg, line);
        }

        public static void Dbg(string format, params object[] args)
        {
            WriteLine(Severity.Dbg, format, args);
        }

        public static void Crt(string format, params object[] args)
        {
            WriteLine(Severity.Crt, format, args);
        }

        public static void Err(string line)
        {
            WriteLine(Severity.Err, line);
        }

        public static void Inf(string line)
        {
            WriteLine(Severity.Inf, line);
        }

        public static void Wrn(string line)
        {
            WriteLine(Severity.Wrn, line);
        }

        public static void WriteExceptionReport(string message)
        {
            WriteExceptionReport(message, string.Empty);
        }

        public static void WriteExceptionReport(string message, string details)
        {
            // For example, message " m " with details "x" gives "ExceptionReport: m Details: x".
            // Empty details leave a trailing space.
            details = string.IsNullOrEmpty(details) ? string.Empty : "Details: " + details;
            WriteLine(Severity.Err, "ExceptionReport: " + message.Trim() + " " + details);
        }

        internal static void DumpException(Exception ex)
        {
            if (_isDumpingException)
                return;
            _isDumpingException = true;
            try
            {
                // The internal implementation is written to directly, bypassing WriteLine. Other
                // implementations go back through WriteLine, and if that fails again the guard
                // returns at once.
                var internalLog = LogImpl as InternalLogImpl;
                if (internalLog != null)
                {
                    internalLog.WriteLineDirectly(Severity.Err, "Log exception: {0}", ex);
                }
                else
                {
                    WriteLine(Severity.Err, "Log exception: {0}", ex);
                }
            }
            catch
            {
            }
            finally
            {
                // Reset in finally so that later failures can still be reported.
                _isDumpingException = false;
            }
        }
    }
}
