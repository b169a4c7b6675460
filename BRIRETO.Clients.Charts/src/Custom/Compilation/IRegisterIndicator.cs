/*
 * Registers one indicator instance; the call returns nothing.
 */
namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface IRegisterIndicator
{
	void Register(CustomIndicatorInternal indicator);
}
