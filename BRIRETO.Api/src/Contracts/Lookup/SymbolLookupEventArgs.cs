/*
 * Event data carrying the ID of a symbol lookup request and the contracts found for it; both
 * values are stored as given.
 */
using System.Collections.Generic;

using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Lookup
{
    public sealed class SymbolLookupEventArgs : GFApiEventArgs
    {
        public SymbolLookupEventArgs(SymbolLookupRequestID requestID, IReadOnlyList<IContract> contracts)
        {
            RequestID = requestID;
            Contracts = contracts;
        }

        public SymbolLookupRequestID RequestID { get; }

        public IReadOnlyList<IContract> Contracts { get; }
    }
}
