/*
 * Answers a SymbolLookupRequest with a read-only list of Contract objects, which may be empty.
 */
using BRIRETO.Api.Contracts.Lookup.Request;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal interface ILocalSymbolLookup
    {
        IReadOnlyList<Contract> Lookup(SymbolLookupRequest request);
    }
}
