/*
 * A criterion selecting by contract group ID for symbol lookup or contract load expressions; a
 * null ID throws ArgumentNullException.
 */
using System;

using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class ContractGroupIDCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public ContractGroupIDCriterion(ContractGroupID id)
        {
            ID = id ?? throw new ArgumentNullException(nameof(id));
        }

        public ContractGroupID ID { get; }
    }
}
