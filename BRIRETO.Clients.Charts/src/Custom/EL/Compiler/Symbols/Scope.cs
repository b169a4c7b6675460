/*
 * Names where a symbol is defined, numbered 0–3 from Local to DotNET.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;

enum Scope
{
	Local = 0,
	Package = 1,
	Keyword = 2,
	DotNET = 3
}
