/*
 * Raises a product calendar update for one IBaseContract.
 */
using BRIRETO.Api.Contracts.Base;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseProductCalendarUpdatedEvent
    {
        void Raise(IBaseContract baseContract);
    }
}
