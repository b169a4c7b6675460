/*
 * A string literal node typed as a color, which compiles through RTInfo.GetColor instead of as
 * plain text.
 */
using System;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
	//#================================ ColorConstExpression ================================
	/// <summary>
	/// eg #ff0001
	/// </summary>
	internal class ColorConstExpression : StringConstExpression
	{
		// --------------------------------------------------------------------
		public ColorConstExpression(SourceSpan span, string val)
			: base(span, val)
		{
		}

		/// <summary>
		/// Overrides the inherited string type, so the node reports Color.
		/// </summary>
		public override TypeDef Type
		{
			get { return TypeDef.Color; }
		}

		internal override CodeExpression Generate(CodeDomGenerator g)
		{
			// Value, the literal text kept by the base class, is passed unchanged.
			return RTInfo.GetColor(Value);
		}


	}

}
