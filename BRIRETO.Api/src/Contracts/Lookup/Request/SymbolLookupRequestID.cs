/*
 * A typed request ID for symbol lookups that wraps an int through the ID base class; Create just
 * calls the constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Lookup.Request
{
    public sealed class SymbolLookupRequestID : ID<SymbolLookupRequestID>
    {
        public SymbolLookupRequestID(int id) : base(id)
        {
        }

        public static SymbolLookupRequestID Create(int id)
        {
            return new SymbolLookupRequestID(id);
        }
    }
}
