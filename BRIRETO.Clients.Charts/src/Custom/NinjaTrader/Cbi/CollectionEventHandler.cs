/*
 * Handler signature for collection change events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void CollectionEventHandler(
	object sender,
	CollectionEventArgs e);
