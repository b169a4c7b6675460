/*
 * Handler signature for account update events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void AccountUpdateEventHandler(
	object sender,
	AccountUpdateEventArgs e);
