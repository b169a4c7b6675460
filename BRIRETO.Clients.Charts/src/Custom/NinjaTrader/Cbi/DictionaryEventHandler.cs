/*
 * Handler signature for dictionary events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void DictionaryEventHandler(
	object sender,
	DictionaryEventArgs e);
