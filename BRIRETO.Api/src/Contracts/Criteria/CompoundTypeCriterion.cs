/*
 * A criterion selecting by compound type, accepted by both symbol lookup and contract load
 * expressions.
 */
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class CompoundTypeCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public CompoundTypeCriterion(CompoundType compoundType)
        {
            // GFEnum.IsDefined rejects values outside CompoundType, such as an out-of-range
            // integer cast to it, with InvalidEnumArgumentException before anything is stored.
            if (!GFEnum.IsDefined(compoundType)) {
                throw new System.ComponentModel.InvalidEnumArgumentException(
                    nameof(compoundType), (int)compoundType, typeof(CompoundType));
            }

            CompoundType = compoundType;
        }

        public CompoundType CompoundType { get; }

    }
}
