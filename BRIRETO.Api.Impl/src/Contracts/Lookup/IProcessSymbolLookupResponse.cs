/*
 * Handles a SymbolLookupResponseMsg, returning Unit so the call can be chained as an expression.
 */
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal interface IProcessSymbolLookupResponse
    {
        Unit Process(SymbolLookupResponseMsg responseMsg);
    }
}
