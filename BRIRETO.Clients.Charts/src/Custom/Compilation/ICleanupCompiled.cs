/*
 * Declares one parameterless cleanup step for compiled output.
 */
namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface ICleanupCompiled
{
	void Cleanup();
}
