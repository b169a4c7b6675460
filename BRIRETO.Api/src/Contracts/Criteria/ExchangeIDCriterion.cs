/*
 * A criterion selecting by exchange ID for symbol lookup or contract load expressions; the ID must
 * not be null.
 */
using System;

using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Exchanges;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class ExchangeIDCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public ExchangeIDCriterion(ExchangeID id)
        {
            ID = id ?? throw new ArgumentNullException(nameof(id));
        }

        public ExchangeID ID { get; }
    }
}
