/*
 * Gives access to the order, price and aggregate server connections and to the full list of
 * connections. It also lists the available server types and exposes session management.
 * GetConnection picks a connection by ServerType.
 */
using System.Collections.Generic;
using BRIRETO.Api.Connection.Sessions;

namespace BRIRETO.Api.Connection
{
    public interface IConnectionApi
    {
        IServerConnectionApi Order { get; }
        IServerConnectionApi Price { get; }
        IServerConnectionApi Aggregate { get; }
        IReadOnlyList<IServerConnectionApi> Connections { get; }
        /// <summary>
        /// Returns all valid server type options
        /// </summary>
        IReadOnlyList<ServerType> ServerTypes { get; }
        ISessionsApi Sessions { get; }
        IServerConnectionApi GetConnection(ServerType serverType);
    }
}
