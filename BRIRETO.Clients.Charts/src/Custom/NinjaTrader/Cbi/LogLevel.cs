/*
 * Log severities numbered 0–3, from Alert to Error.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum LogLevel
{
	Alert = 0,

	Information,

	Warning,

	Error,
}
