/*
 * Numbers the binary operators of the syntax tree. Arithmetic and assignment take 0–5, equality
 * 6–8, and logic and ordering 9–16, while the two crossing operators sit apart at 256–257.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.AST;

enum BinaryOperation
{
	Add = 0,
	Subtract = 1,
	Multiply = 2,
	Divide = 3,
	Modulus = 4,
	Assign = 5,

	IdentityInequality = 6,
	IdentityEquality = 7,
	ValueEquality = 8,

	BitwiseOr = 9,
	BitwiseAnd = 10,
	BooleanOr = 11,
	BooleanAnd = 12,
	LessThan = 13,
	LessThanOrEqual = 14,
	GreaterThan = 15,
	GreaterThanOrEqual = 16,

	CrossesOver = 256,
	CrossesUnder = 257
}
