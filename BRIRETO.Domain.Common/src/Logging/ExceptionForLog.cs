/*
 * Wraps another exception for logging, passing on its Message and ToString, optionally run through
 * EvadeExceptionsReport.
 */
using System;

namespace BRIRETO.Domain.Common.Logging
{
    public class ExceptionForLog: Exception
    {
        private readonly Exception _exception;
        private readonly bool _hideExceptionWord;
        

        /// <summary>
        /// The base Exception is built without a message or inner exception, so only the overridden
        /// Message and ToString show the wrapped exception; InnerException stays null.
        /// </summary>
        public ExceptionForLog(Exception ex, bool hideExceptionWord)
        {
            _exception = ex;
            _hideExceptionWord = hideExceptionWord;
        }

        public override string Message
        {
            get
            {
                if (!_hideExceptionWord)
                    return _exception.Message;

                return _exception.Message.EvadeExceptionsReport();
            }
        }


        public override string ToString()
        {
            if (!_hideExceptionWord)
                return _exception.ToString();

            return _exception.ToString().EvadeExceptionsReport();
        }
    }
}
