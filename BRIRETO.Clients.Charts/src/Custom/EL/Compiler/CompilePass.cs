/*
 * Orders the compiler passes 0–4 by declaration, starting from symbol lookup.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler;

enum CompilePass
{
	SymbolLooking = 0,
	TypeAdjustment,
	CastChecking,
	ConstantOptimization,
	Simplifying
}
