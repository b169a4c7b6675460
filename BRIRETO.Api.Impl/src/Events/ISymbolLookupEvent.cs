/*
 * Exposes SymbolLookupReceived, which carries SymbolLookupEventArgs.
 */
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface ISymbolLookupEvent
    {
        event GFApiEventHandler<SymbolLookupEventArgs> SymbolLookupReceived;
    }
}
