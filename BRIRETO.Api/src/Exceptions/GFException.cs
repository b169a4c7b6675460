/*
 * Base exception for the API's error types. The single-argument constructor copies the inner
 * exception's message, so it needs a non-null inner exception.
 */
using System;

namespace BRIRETO.Api.Exceptions
{
    public class GFException : Exception
    {
        public GFException(Exception innerException) : this(innerException.Message, innerException) { }
        public GFException(string message, Exception innerException) : base(message, innerException) { }
        public GFException(string message) : base(message) { }
    }
}
