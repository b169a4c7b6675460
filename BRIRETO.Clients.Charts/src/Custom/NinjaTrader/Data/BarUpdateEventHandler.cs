/*
 * Handler signature for bar update events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public delegate void BarUpdateEventHandler(object sender, BarUpdateEventArgs e);
