/*
 * Public entry point for symbol lookup that forwards lookups to IRequestSymbolLookup and event
 * subscriptions to ISymbolLookupEvent, holding no state of its own.
 */
using BRIRETO.Api.Impl.Utils;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Contracts.Lookup.Validation;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    public class SymbolLookupApi : BRIRETO.Api.Contracts.Lookup.ISymbolLookupApi
    {
        private readonly IRequestSymbolLookup _requestSymbolLookup;
        private readonly ISymbolLookupEvent _symbolLookupEvent;

        /// <summary>
        /// Subscribers attach directly to the injected event source, which RequestSymbolLookup
        /// raises with the request ID and converted contracts.
        /// </summary>
        public event GFApiEventHandler<BRIRETO.Api.Contracts.Lookup.SymbolLookupEventArgs> SymbolLookupReceived
        {
            add { _symbolLookupEvent.SymbolLookupReceived += value; }
            remove { _symbolLookupEvent.SymbolLookupReceived -= value; }
        }

        internal SymbolLookupApi(IRequestSymbolLookup requestSymbolLookup, ISymbolLookupEvent symbolLookupEvent)
        {
            _requestSymbolLookup = requestSymbolLookup;
            _symbolLookupEvent = symbolLookupEvent;
        }

        /// <summary>
        /// Throws ArgumentNullException on null and a validation exception on invalid criteria; the
        /// returned ID matches the ID carried by the event.
        /// </summary>
        public SymbolLookupRequestID ByCriteria(SymbolLookupRequest request)
        {
            return _requestSymbolLookup.Request(request);
        }

        public SymbolLookupRequestID BySymbol(string symbol)
        {
            return _requestSymbolLookup.Request(symbol);
        }

        /// <summary>
        /// Returns the errors instead of throwing, so callers can check criteria before calling
        /// ByCriteria.
        /// </summary>
        public IReadOnlyList<SymbolLookupCriteriaValidationError> Validate(SymbolLookupRequest request)
        {
            return ValidateSymbolLookupCriteria.Validate(request);
        }
    }
}
