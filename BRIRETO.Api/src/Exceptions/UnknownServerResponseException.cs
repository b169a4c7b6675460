/*
 * Exception for a server response the API cannot interpret; EditorBrowsable(Never) hides it from
 * IDE completion lists.
 */
using System.ComponentModel;

namespace BRIRETO.Api.Exceptions
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class UnknownServerResponseException : GFException
    {
        public UnknownServerResponseException(string message) : base(message)
        {
        }
    }
}
