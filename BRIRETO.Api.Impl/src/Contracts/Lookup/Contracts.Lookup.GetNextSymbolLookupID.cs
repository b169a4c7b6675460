/*
 * Hands out symbol lookup request IDs from one counter per instance, and Interlocked.Increment
 * keeps concurrent callers from getting the same ID, with the first ID being 1.
 */
using System.Threading;
using BRIRETO.Api.Contracts.Lookup.Request;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal class GetNextSymbolLookupID : IGetNextSymbolLookupID
    {
        private int _idCounter = 0;
        
        public SymbolLookupRequestID GetNext()
        {
            return SymbolLookupRequestID.Create(Interlocked.Increment(ref _idCounter));
        }
    }
}
