/*
 * Names what a script compiles to: function 0, indicator 1, strategy 2; Everywhere marks a runtime
 * member usable from any of them.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

enum CompileTarget
{
	Function = 0,
	Indicator = 1,
	Strategy = 2,
	Everywhere = 3
}
