/*
 * A criterion on a symbol lookup locking type, accepted by both expression kinds. The class is
 * marked Obsolete as not supported, and the value is stored as given.
 */
using System;

using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Contracts.Criteria
{
    [Obsolete("Locking type criterion is not supported")]
    public sealed class LockingTypeCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public LockingTypeCriterion(SymbolLookupCriteriaLockingType lockingType)
        {
            LockingType = lockingType;
        }

        public SymbolLookupCriteriaLockingType LockingType { get; }
    }
}
