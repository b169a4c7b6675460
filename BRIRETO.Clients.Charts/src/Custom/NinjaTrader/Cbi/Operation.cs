/*
 * Collection change kinds: insert 0, update 1, remove 2.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum Operation
{
	Insert,
	Update,
	Remove
}
