/*
 * Compiles every item in one package and returns an optional compile error.
 */
using BRIRETO.Clients.Charts.Custom.CIPackages;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface ICompilePackage
{
	Option<CICompileError> CompileAll(Package package);
}
