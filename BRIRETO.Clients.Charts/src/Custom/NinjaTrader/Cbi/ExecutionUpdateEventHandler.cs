/*
 * Handler signature for execution update events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void ExecutionUpdateEventHandler(
	object sender,
	ExecutionUpdateEventArgs e);
