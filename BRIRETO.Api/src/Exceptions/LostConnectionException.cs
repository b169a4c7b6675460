/*
 * Exception signalling a lost connection, carrying only a message and no inner exception.
 */
namespace BRIRETO.Api.Exceptions
{
    public class LostConnectionException : GFException
    {
        public LostConnectionException(string message) : base(message) { }
    }
}
