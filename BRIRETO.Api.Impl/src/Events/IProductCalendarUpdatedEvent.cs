/*
 * Exposes ProductCalendarUpdated, delivered with ProductCalendarUpdatedEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IProductCalendarUpdatedEvent
    {
        event GFApiEventHandler<ProductCalendarUpdatedEventArgs> ProductCalendarUpdated;
    }
}
