/*
 * Event data carrying the result of a finished margin calculation, stored as given.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Margin.Calculation
{
    public sealed class MarginCalculationCompletedEventArgs : GFApiEventArgs
    {
        public MarginCalculationCompletedEventArgs(MarginCalculationResult result)
        {
            Result = result;
        }

        public MarginCalculationResult Result { get; }
    }
}
