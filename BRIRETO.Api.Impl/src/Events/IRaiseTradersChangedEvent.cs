/*
 * Raises a traders change; Raise takes no arguments.
 */
namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseTradersChangedEvent
    {
        void Raise();
    }
}
