/*
 * Handler signature for bars reload events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public delegate void BarsReloadEventHandler(object sender, BarsReloadEventArgs e);
