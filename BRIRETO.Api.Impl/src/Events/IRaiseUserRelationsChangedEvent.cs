/*
 * Raises a user relations change; Raise takes no arguments.
 */
namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseUserRelationsChangedEvent
    {
        void Raise();
    }
}
