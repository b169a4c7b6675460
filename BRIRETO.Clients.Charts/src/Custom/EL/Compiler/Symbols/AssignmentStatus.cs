/*
 * Grades how surely a variable is assigned, from No = 0 up to Unambiguously = 3.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;

enum AssignmentStatus
{
	No = 0,
	Initialized = 1,
	Conditional = 2,
	Unambiguously = 3
}
