/*
 * Handler signature for position update events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void PositionUpdateEventHandler(
	object sender,
	PositionUpdateEventArgs e);
