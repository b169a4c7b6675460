/*
 * Starts a symbol lookup from either a bare symbol string or a full SymbolLookupRequest, and
 * returns the request's ID.
 */
using BRIRETO.Api.Contracts.Lookup.Request;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal interface IRequestSymbolLookup
    {
        SymbolLookupRequestID Request(string symbol);
        SymbolLookupRequestID Request(SymbolLookupRequest symbolLookup);
    }
}
