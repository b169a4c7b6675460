/*
 * Handler signature for connection status events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void ConnectionStatusEventHandler(
	object sender,
	ConnectionStatusEventArgs e);
