/*
 * Holds the single price and order connections and maps a ServerType to one of them.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Connection.Price;

namespace BRIRETO.Api.Impl.Connection
{
	class ConnectionStore : IConnections
	{
		public ConnectionStore(IPriceConnection price, IOrderConnection order)
		{
			Price = price;
			Order = order;
		}

		public IPriceConnection Price { get; }
		public IOrderConnection Order { get; }

		public IConnection Get(ServerType serverType)
		{
			switch (serverType)
			{
				case ServerType.Order: return Order;
				case ServerType.Price: return Price;
				// Only Order and Price are supported; any other value throws.
				default: throw new ArgumentOutOfRangeException(nameof(serverType), serverType, null);
			}
		}

		/// <summary>
		/// Order comes first, then Price.
		/// </summary>
		public IEnumerable<IConnection> All => new IConnection[] { Order, Price };
	}

}
