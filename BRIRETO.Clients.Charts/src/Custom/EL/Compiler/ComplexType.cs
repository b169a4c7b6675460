/*
 * Classifies a value's shape; None is 0, so it is the default for unset fields.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler;

enum ComplexType
{
	None = 0,
	Simple,
	Series,
	Array
}
