/*
 * Starts a symbol lookup, either by plain symbol or by criteria, and each call returns a request
 * ID. Results are raised through SymbolLookupReceived. Validate checks a criteria request and
 * returns its errors.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Contracts.Lookup.Validation;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Lookup
{
    public interface ISymbolLookupApi
    {
        event GFApiEventHandler<SymbolLookupEventArgs> SymbolLookupReceived;
        SymbolLookupRequestID BySymbol(string symbol);
        SymbolLookupRequestID ByCriteria(SymbolLookupRequest request);
        IReadOnlyList<SymbolLookupCriteriaValidationError> Validate(SymbolLookupRequest request);
    }
}
