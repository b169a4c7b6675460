/*
 * Exposes MarginCalculationCompleted, delivered with MarginCalculationCompletedEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IMarginCalculationCompletedEvent
    {
        event GFApiEventHandler<MarginCalculationCompletedEventArgs> MarginCalculationCompleted;
    }
}
