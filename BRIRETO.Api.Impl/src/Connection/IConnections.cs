/*
 * Gives access to the price and order connections, to all connections together, and to the
 * connection for a given server type.
 */
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IConnections
    {
        Price.IPriceConnection Price { get; }
        Order.IOrderConnection Order { get; }

        IEnumerable<IConnection> All { get; }
        IConnection Get(Api.Connection.ServerType serverType);
    }
}
