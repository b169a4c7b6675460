/*
 * Exposes exchanges and data feed entitlements to callers by delegating to the injected stores,
 * unwrapping lookup results and copying sequences into lists.
 */
using System.Collections.Generic;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Exchanges.Entitlement;
using LanguageExt.UnsafeValueAccess;
using System.Linq;

namespace BRIRETO.Api.Impl.Exchanges {
    internal class ExchangesApi : IExchangesApi {
        private readonly IExchanges _exchanges;
        private readonly IDataFeedEntitlements _entitlements;

        public ExchangesApi(
            IExchanges exchanges, 
            IDataFeedEntitlements entitlements) {
            _exchanges = exchanges;
            _entitlements = entitlements;
        }

        public IReadOnlyList<Exchange> Get() => _exchanges.Get();

        /// <summary>
        /// ValueUnsafe unwraps the store's Option, so for both ID and name lookups callers receive
        /// an Exchange rather than an Option.
        /// </summary>
        public Exchange Get(ExchangeID id) => _exchanges.Get(id).ValueUnsafe();

        public Exchange Get(string name) => _exchanges.Get(name).ValueUnsafe();

        public IReadOnlyList<DataFeedEntitlement> GetEntitlements() => _entitlements.Get().ToList();
    }
}
