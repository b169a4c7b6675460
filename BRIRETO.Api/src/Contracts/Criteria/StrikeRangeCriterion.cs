/*
 * A strike price range criterion usable in both expression kinds. Either bound may be null, and
 * Min is not compared with Max.
 */
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Contracts.Lookup.Expression;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class StrikeRangeCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public StrikeRangeCriterion(double? min, double? max)
        {
            Min = min;
            Max = max;
        }

        public double? Min { get; }

        public double? Max { get; }
    }
}
