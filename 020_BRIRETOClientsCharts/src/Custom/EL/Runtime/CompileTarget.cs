/*
 * Names what a script compiles to: function 0, indicator 1, strategy 2.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

enum CompileTarget
{
	Function = 0,
	Indicator = 1,
	Strategy = 2
}
