/*
 * Raises completion of a margin calculation with its MarginCalculationResult.
 */
using BRIRETO.Api.Margin.Calculation;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseMarginCalculationCompletedEvent
    {
        void Raise(MarginCalculationResult result);
    }
}
