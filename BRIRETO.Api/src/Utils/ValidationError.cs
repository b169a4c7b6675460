/*
 * Abstract error description whose Message text also serves as its ToString.
 */
namespace BRIRETO.Api.Utils
{
    public abstract class ValidationError
    {
        public abstract string Message { get; }

        public override string ToString()
        {
            return Message;
        }
    }
}
