/*
 * Two enums: how often a trailing stop moves, and which phase it is in.
 */
namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
	public enum TrailingStopMode
	{
		EveryTick,
		EveryFactor,
		Once
	}
	public enum TrailingStopPhase
	{
		ReachingTrigger,
		TrailingMode
	}
}
