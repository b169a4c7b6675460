/*
 * Stop kinds with explicit integer values, so casting them gives 2 and 10.
 */
namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
	public enum StopType
	{
		STP = 2,
		TRSTP = 10,
	}
}
