/*
 * Removes indicators identified by a full name string, not by instance.
 */
namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface IRemoveIndicators
{
	void Remove(string fullName);
}
