/*
 * Names token categories used for syntax coloring, numbered from Keyword = 0.
 */
namespace BRIRETO.Clients.Charts.Custom.IDE.Parser;

enum Coloring
{
	Keyword,
	StringConst,
	NumericalConst,
	Comment,
	Pragma,
	Ident
}
