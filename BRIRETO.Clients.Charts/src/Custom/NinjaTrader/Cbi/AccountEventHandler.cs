/*
 * Handler signature for account events carrying AccountEventArgs.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void AccountEventHandler(
	object sender,
	AccountEventArgs e);
