namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

/// <summary>
/// This enumeration specifies the first bar available time for series objects.
/// </summary>
public enum MaximumBarsLookBack
{
	/// <summary>
	/// MaximumBarsLookBack.TwoHundredFiftySix specifies that the first bar
	/// available will either be 256 bars ago.
	/// </summary>
	TwoHundredFiftySix,

	/// <summary>
	/// MaximumBarsLookBack.Infinite specifies there is no restriction on the
	/// first bar available. Allow bars tend to use more RAM and run slower than
	/// bars defined with a MaximumBarsLookBack of TwoHundredFiftySix.
	/// </summary>
	Infinite
}
