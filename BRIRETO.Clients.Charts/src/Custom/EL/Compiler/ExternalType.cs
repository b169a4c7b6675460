/*
 * Names external parameter types, plain ones and their LP-prefixed forms, with Unknown as 0.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler;

internal enum ExternalType
{
	Unknown = 0,
	Void,
	Byte,
	Char,
	Bool,
	Int,
	Double,
	DWord,
	Float,
	Long,
	Unsigned,
	LPBool,
	LPByte,
	LPDouble,
	LPDWord,
	LPFloat,
	LPInt,
	LPLong,
	LPSTR,
	LPWord,
	LPCSTR
}
