/*
 * Writes log messages to the console with a level prefix such as Error or Info; scoped context
 * requested through Stack is ignored.
 */
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using System;

namespace BRIRETO.Domain.FuturesPairer.Implementation
{
    class ConsoleLogger : ILogger
    {
        public void Error(Exception ex)
        {
            // The exception is written through its ToString text, which includes the stack trace.
            Console.WriteLine("Exception: {0}", ex);
        }

        public void Error(string fmt, params object[] args)
        {
            // With no arguments the message is written as plain text, so braces in it are not
            // parsed as format items and cannot throw FormatException.
            if (args.Length == 0)
            {
                Console.WriteLine("Error: " + fmt);
            }
            else
            {
                Console.WriteLine("Error: " + fmt, args);
            }
        }

        public void Info(string fmt, params object[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Info: " + fmt);
            }
            else
            {
                Console.WriteLine("Info: " + fmt, args);
            }
        }

        public void Debug(string fmt, params object[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Debug: " + fmt);
            }
            else
            {
                Console.WriteLine("Debug: " + fmt, args);
            }
        }

        public void Warn(string fmt, params object[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Warn: " + fmt);
            }
            else
            {
                Console.WriteLine("Warn: " + fmt, args);
            }
        }

        public IDisposable Stack<T>(string property, T item)
        {
            // Returns a disposable whose action does nothing; property and item are not recorded.
            return new ActionDisposable(() => { });
        }

        /// <summary>
        /// Runs the supplied action on every Dispose call; there is no guard, so disposing twice
        /// runs it twice.
        /// </summary>
        internal class ActionDisposable : IDisposable
        {
            private readonly Action _onDispose;

            public ActionDisposable(Action onDispose)
            {
                _onDispose = onDispose;
            }

            public void Dispose()
            {
                _onDispose();
            }
        }
    }
}
