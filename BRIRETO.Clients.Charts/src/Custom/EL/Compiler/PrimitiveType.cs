/*
 * Names the scalar types of script values, with Void = 0 as the default.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler;

internal enum PrimitiveType
{
	Void = 0,
	Numeric,
	Bool,
	String,
	Integer,
	Color
}
