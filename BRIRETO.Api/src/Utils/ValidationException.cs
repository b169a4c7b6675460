/*
 * Abstract base for validation failures, which hands its message to GFException.
 */
using BRIRETO.Api.Exceptions;

namespace BRIRETO.Api.Utils
{
    public abstract class ValidationException : GFException
    {
        protected ValidationException(string message) : base(message) { }
    }
}
