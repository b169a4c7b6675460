/*
 * Keeps exchanges in a dictionary keyed by both ID and name, so the two lookup overloads reach the
 * same Exchange. Add registers each exchange under both keys, and Get() returns a new list of the
 * values.
 */
using System.Collections.Generic;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Utils.Structures;
using LanguageExt;
using System.Linq;

namespace BRIRETO.Api.Impl.Exchanges {
    internal class ExchangeStore : IExchanges {
        private readonly IDoubleKeyedDictionary<ExchangeID, string, Exchange> _exchanges = new DoubleKeyedDictionary<ExchangeID, string, Exchange>();

        public IReadOnlyList<Exchange> Get() => _exchanges.Values.ToList();

        public Option<Exchange> Get(ExchangeID id) => _exchanges.Get(id);

        public Option<Exchange> Get(string name) => _exchanges.Get(name);

        public void Add(Exchange exchange) => _exchanges.Set(exchange.ID, exchange.Name, exchange);

        public void Clear() => _exchanges.Clear();
    }
}
