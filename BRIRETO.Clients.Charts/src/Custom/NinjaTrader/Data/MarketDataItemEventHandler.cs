/*
 * Handler signature for market data events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public delegate void MarketDataItemEventHandler(
	object sender,
	MarketDataEventArgs e);
