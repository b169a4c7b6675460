/*
 * Raises an API error from the fully qualified Exceptions.GFException.
 */
namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseApiErrorEvent
    {
        void Raise(Exceptions.GFException exception);
    }
}
