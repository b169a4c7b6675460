/*
 * Logging contract with formatted messages at four levels, plus Stack, which returns an
 * IDisposable for a named property and value.
 */
using System;

namespace BRIRETO.Domain.FuturesPairer.CommonInterfaces
{
    public interface ILogger
    {
        void Error(Exception ex);
        void Error(string fmt, params object[] args);
        void Warn(string fmt, params object[] args);
        void Info(string fmt, params object[] args);
        void Debug(string fmt, params object[] args);

        IDisposable Stack<T>(string property, T item);
    }
}
