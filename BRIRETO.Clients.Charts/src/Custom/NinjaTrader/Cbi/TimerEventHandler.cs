/*
 * Handler signature for timer events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void TimerEventHandler(
	object sender, TimerEventArgs e);
