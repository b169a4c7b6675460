/*
 * Removes a single indicator, identified by its instance.
 */
namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface IRemoveIndicator
{
	void Remove(CustomIndicatorInternal indicator);
}
