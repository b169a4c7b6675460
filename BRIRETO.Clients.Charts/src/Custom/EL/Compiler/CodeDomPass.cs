/*
 * Names the three code generation passes, numbered 0–2 in declaration order.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler;

internal enum CodeDomPass
{
	VarInitializer = 0,
	Constructor = 1,
	Body = 2
}
