/*
 * Event lifetime stages, numbered 0–2 in the order the summary gives, so a comparison such as
 * status >= RealTime follows that sequence.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

/// <summary>
/// Any NinjaTrader event will initially exhibit its indicator "Initialized".
/// The indicator becomes set to "Realtime" when the event is forwarded to realtime
/// subscribers. The indicator becomes set to "Terminated" when a corresponding
/// service is stopped, after dispatching the event. This indicator will be examined
/// in cases where an event may be considered stale.
/// </summary>
public enum LifeTimeStatus
{
	Initialized = 0,

	RealTime,

	Terminated
}
