/*
 * Event data carrying a GFException, stored exactly as given, null included.
 */
using BRIRETO.Api.Exceptions;

namespace BRIRETO.Api.Utils
{
    public sealed class ErrorEventArgs : GFApiEventArgs
    {
        public ErrorEventArgs(GFException exception)
        {
            Exception = exception;
        }

        public GFException Exception { get; }
    }
}
