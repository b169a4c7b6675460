/*
 * No-op ILogger: every logging method discards its input, and Stack returns null, which a using
 * statement accepts without calling Dispose.
 */
using System;
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;

namespace BRIRETO.Api.Impl.FuturesPairer
{
    internal class NullLogger : ILogger
    {
        public void Error(Exception ex)
        {
        }

        public void Error(string fmt, params object[] args)
        {
        }

        public void Warn(string fmt, params object[] args)
        {
        }

        public void Info(string fmt, params object[] args)
        {
        }

        public void Debug(string fmt, params object[] args)
        {
        }

        public IDisposable Stack<T>(string property, T item)
        {
            return null;
        }
    }
}
