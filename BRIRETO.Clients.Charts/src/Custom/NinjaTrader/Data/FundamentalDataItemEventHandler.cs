/*
 * Handler signature for fundamental data events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public delegate void FundamentalDataItemEventHandler(object sender, FundamentalDataEventArgs e);
