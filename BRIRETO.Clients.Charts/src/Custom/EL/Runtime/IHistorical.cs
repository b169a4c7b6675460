/*
 * Lets a historical value run a step before each calculation, told whether a new bar began, and a
 * step after it.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

public interface IHistorical
{
	void PreCalculate(bool newBar);

	void PostCalculate();
}
