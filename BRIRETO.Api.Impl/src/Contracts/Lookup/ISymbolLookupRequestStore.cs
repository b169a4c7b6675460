/*
 * Records SymbolLookupRequest values so a request can later be tested with Contains; Clear empties
 * the store.
 */
using BRIRETO.Api.Contracts.Lookup.Request;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal interface ISymbolLookupRequestStore
    {
        void Add(SymbolLookupRequest request);
        bool Contains(SymbolLookupRequest request);
        void Clear();
    }
}
