/*
 * Holds a symbol together with two syntax-tree nodes, all readonly and assigned unchanged at
 * construction.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	class FunctionDeclaration
	{
		public readonly Symbol symbol;
		public readonly ELAstNode node, parameter;

		public FunctionDeclaration(Symbol symbol, ELAstNode node, ELAstNode parameter)
		{
			this.symbol = symbol;
			this.node = node;
			this.parameter = parameter;
		}
	}
}
