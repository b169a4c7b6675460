namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

/// <summary>
/// This enumeration specifies explicit control over contract merging.
/// </summary>
public enum MergePolicy
{
	/// <summary>
	/// MergePolicy.DoNotMerge specifies that the continuous contract will not
	/// attempt to merge contracts.
	/// </summary>
	DoNotMerge,

	/// <summary>
	/// MergePolicy.MergeBackAdjusted specifies that the continuous contract will
	/// merge contracts using back adjusted merge gap rules.
	/// </summary>
	MergeBackAdjusted,

	/// <summary>
	/// MergePolicy.MergeNonBackAdjusted specifies that the continuous contract will
	/// merge contracts using non back adjusted merge gap rules.
	/// </summary>
	MergeNonBackAdjusted,

	/// <summary>
	/// MergePolicy.UseGlobalSettings specifies that the continuous contract will use global settings
	/// </summary>
	UseGlobalSettings
}
