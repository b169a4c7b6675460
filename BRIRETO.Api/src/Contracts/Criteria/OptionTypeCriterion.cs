/*
 * A criterion on option type for symbol lookup or contract load expressions. The value is stored
 * without the defined-value check that CompoundTypeCriterion makes.
 */
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class OptionTypeCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public OptionTypeCriterion(SymbolLookupCriteriaOptionType optionType)
        {
            OptionType = optionType;
        }

        public SymbolLookupCriteriaOptionType OptionType { get; }
    }
}
