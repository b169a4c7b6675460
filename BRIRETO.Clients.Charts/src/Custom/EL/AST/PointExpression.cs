/*
 * Scales an expression by the instrument's point size: on the cast-checking pass it reports a
 * non-numeric operand, it prints as "(operand * Point)", and it generates a CodeDOM
 * multiplication.
 */
using System;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
	class PointExpression : UnaryExpression
	{
		public PointExpression(SourceSpan span, Expression another) : base(span, another)
		{
		}

		internal override void Walk(CompileContext context)
		{
			switch(context.CompilePass) {
				case CompilePass.CastChecking:
					// The error is positioned at the operand's start, and checking continues so
					// the rest of the tree still gets walked.
					if (!this.Original.Type.IsConvertedTo(TypeDef.Numeric)) {
						context.Errors.Add(new EasyLanguageError(this.Original.SourceSpan.Start, ErrorCode.NumericExpressionExpected, Original));
					}
					break;
				case CompilePass.SymbolLooking:
					break;
				case CompilePass.TypeAdjustment:
					break;
			}
			// This runs after the pass-specific check on every pass, including passes with no case
			// here.
			base.Walk(context);
		}

		public override string ToString()
		{
			return string.Format("({0} * Point)", Original);
		}

		internal override CodeExpression Generate(CodeDomGenerator g)
		{
			// With a null target, the reference to Point is emitted unqualified in the generated
			// code.
			return new CodeBinaryOperatorExpression(
				Original.Generate(g), CodeBinaryOperatorType.Multiply,
				new CodePropertyReferenceExpression(null, "Point")
			);
		}
	}
}
