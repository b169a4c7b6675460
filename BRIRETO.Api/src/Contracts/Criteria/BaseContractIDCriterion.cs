/*
 * A criterion selecting by base contract ID. It implements both criterion interfaces, so it can be
 * used in symbol lookup and in contract load expressions. The ID must not be null.
 */
using System;

using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class BaseContractIDCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public BaseContractIDCriterion(BaseContractID id)
        {
            ID = id ?? throw new ArgumentNullException(nameof(id));
        }

        public BaseContractID ID { get; }
    }
}
