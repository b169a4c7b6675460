/*
 * Adapts the pairer's ILogger onto IApiLog. Error, Warn, Info and Debug all go to the same LogCore
 * call with no level distinction. Stack returns null rather than a scope object.
 */
using System;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;

namespace BRIRETO.Api.Impl.FuturesPairer
{
    internal class Logger : ILogger
    {
        private readonly IApiLog _log;

        public Logger(IApiLog log)
        {
            _log = log;
        }

        public void Error(Exception ex)
        {
            // The exception is the sole format argument, so its string form fills the placeholder.
            _log.LogCore("{0}", ex);
        }

        public void Error(string fmt, params object[] args)
        {
            _log.LogCore(fmt, args);
        }

        public void Warn(string fmt, params object[] args)
        {
            _log.LogCore(fmt, args);
        }

        public void Info(string fmt, params object[] args)
        {
            _log.LogCore(fmt, args);
        }

        public void Debug(string fmt, params object[] args)
        {
            _log.LogCore(fmt, args);
        }

        /// <summary>
        /// A using block over this null result is allowed and simply disposes nothing.
        /// </summary>
        public IDisposable Stack<T>(string property, T item)
        {
            return null;
        }
    }
}
