/*
 * A criterion selecting contracts by parent contract ID for symbol lookup or contract load
 * expressions; a null ID throws.
 */
using System;

using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class ParentContractIDCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public ParentContractIDCriterion(ContractID id)
        {
            ID = id ?? throw new ArgumentNullException(nameof(id));
        }

        public ContractID ID { get; }
    }
}
