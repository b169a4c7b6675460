/*
 * Groups the order, price and aggregate connection APIs plus the sessions API into one object, and
 * also offers lookup by ServerType.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Connection.Price;

namespace BRIRETO.Api.Impl.Connection
{
    public class ConnectionApi : IConnectionApi
    {
        internal ConnectionApi(IOrderServerConnectionApi orderServerConnectionApi, IPriceServerConnectionApi priceServerConnectionApi, AggregateServerConnectionApi aggregateServerConnectionApi, ISessionsApi sessionsApi)
        {
            Order = orderServerConnectionApi;
            Price = priceServerConnectionApi;
            Aggregate = aggregateServerConnectionApi;
            Sessions = sessionsApi;
            // Only Order and Price are registered, so Aggregate is left out of Connections,
            // ServerTypes and GetConnection.
            _connections = new Dictionary<ServerType, IServerConnectionApi>()
            {
                { ServerType.Order, orderServerConnectionApi },
                { ServerType.Price, priceServerConnectionApi }
            };
        }

        public IServerConnectionApi Order { get; }
        public IServerConnectionApi Price { get; }
        public IServerConnectionApi Aggregate { get; }

        private readonly IDictionary<ServerType, IServerConnectionApi> _connections;

        /// <summary>
        /// Each read builds a new list copy of the current values.
        /// </summary>
        public IReadOnlyList<IServerConnectionApi> Connections => _connections.Values.ToList();
        public IReadOnlyList<ServerType> ServerTypes => _connections.Keys.ToList();
        public ISessionsApi Sessions { get; }

        public IServerConnectionApi GetConnection(ServerType serverType)
        {
            // Any ServerType that is not registered above, including one for the aggregate API,
            // makes the dictionary indexer throw KeyNotFoundException.
            return _connections[serverType];
        }
    }
}
