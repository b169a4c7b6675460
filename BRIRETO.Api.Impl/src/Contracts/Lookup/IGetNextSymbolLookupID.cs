/*
 * Hands out a SymbolLookupRequestID on each call to GetNext.
 */
using BRIRETO.Api.Contracts.Lookup.Request;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal interface IGetNextSymbolLookupID
    {
        SymbolLookupRequestID GetNext();
    }
}
