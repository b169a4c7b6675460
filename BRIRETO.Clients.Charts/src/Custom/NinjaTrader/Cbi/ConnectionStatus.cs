/*
 * States of a physical connection, implicitly numbered 0–3; Disconnected is 0, so it is also the
 * value of any unset field.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum ConnectionStatus
{
	/// <summary>
	/// A physical connection has not yet been established, or has been closed.
	/// </summary>
	Disconnected,

	/// <summary>
	/// A physical connection is in the process of being established.
	/// </summary>
	Connecting,

	/// <summary>
	/// A disruption to the connection has been detected,
	/// and has not yet been repaired.
	///
	/// PRELIMINARY
	/// </summary>
	ConnectionLost,

	/// <summary>
	/// A physical connection has been established.
	/// </summary>
	Connected
}
