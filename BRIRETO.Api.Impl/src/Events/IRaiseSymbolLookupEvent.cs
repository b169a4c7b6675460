/*
 * Raises a symbol lookup result; the SymbolLookupRequestID ties the read-only list of contracts
 * back to its request.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseSymbolLookupEvent
    {
        void Raise(SymbolLookupRequestID requestID, IReadOnlyList<IContract> contracts);
    }
}
