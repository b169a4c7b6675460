/*
 * A criterion that filters on whether a contract has options, for symbol lookup or contract load
 * expressions; any bool value is accepted.
 */
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class HasOptionsCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public HasOptionsCriterion(bool hasOptions)
        {
            HasOptions = hasOptions;
        }

        public bool HasOptions { get; }
    }
}
