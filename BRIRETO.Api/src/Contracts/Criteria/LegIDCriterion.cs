/*
 * A criterion on a leg's contract ID. It implements only IContractLoadCriterion, so it fits
 * contract load expressions but not symbol lookup ones. A null ID throws.
 */
using System;

using BRIRETO.Api.Contracts.Load.Expression;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class LegIDCriterion : IContractLoadCriterion
    {
        public ContractID LegID { get; }

        public LegIDCriterion(ContractID legID)
        {
            LegID = legID ?? throw new ArgumentNullException(nameof(legID));
        }
    }
}
