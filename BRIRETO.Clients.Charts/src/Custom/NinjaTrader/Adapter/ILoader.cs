/*
 * Creates an adapter for a given connection.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Adapter;

public interface ILoader
{
	IAdapter Create(Connection connection);
}
