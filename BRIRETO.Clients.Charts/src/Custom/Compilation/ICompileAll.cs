/*
 * Declares one parameterless call that compiles everything and returns nothing.
 */
namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface ICompileAll
{
	void Compile();
}
