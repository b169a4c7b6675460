/*
 * Handler signature for market depth events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public delegate void MarketDepthItemEventHandler(
	object sender,
	MarketDepthEventArgs e);
