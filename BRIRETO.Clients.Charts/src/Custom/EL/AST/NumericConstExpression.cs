/*
 * Holds a numeric literal as a double, always typed Numeric, and emits an int literal when the
 * value is whole and fits in Int32, or a double literal otherwise.
 */
using System;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
	internal class NumericConstExpression : ConstExpression
	{
		public readonly double Value;

        /// <summary>
        /// Text is parsed with Tools.ToInvariantDouble.
        /// </summary>
        public NumericConstExpression(SourceSpan span, string val) : this(span, Tools.ToInvariantDouble(val)) { }

        public NumericConstExpression(SourceSpan span, double val) : base(span) { Value = val; }

        /// <summary>
        /// This form has no source location.
        /// </summary>
        public NumericConstExpression(double val) : this(new SourceSpan(SourceLocation.None, SourceLocation.None), val) { }

        public override string ToString() { return Value.ToString(); }

        public override TypeDef Type { get { return TypeDef.Numeric; } }

        public bool IsInteger { get { return Math.Round(Value) == Value; } }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            // For example, 3.0 becomes the int 3, 2.5 stays a double, and 1e10 is whole but beyond
            // Int32, so it stays a double.
            if (IsInteger && Value >= int.MinValue && Value <= int.MaxValue) return new CodePrimitiveExpression((int)Value);
            return new CodePrimitiveExpression(Value);
        }
    }
}
