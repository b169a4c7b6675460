/*
 * Holds a boolean literal, typed as Bool and emitted as a CodeDom primitive value.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using System.CodeDom;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class BoolConstExpression : ConstExpression
    {
        public readonly bool Value;

        /// <summary>
        /// Lowercases the token before bool.Parse, so 'TRUE' becomes true. Any word other than true
        /// or false throws FormatException.
        /// </summary>
        public BoolConstExpression(SourceSpan span, string val) : this(span, bool.Parse(val.ToLower()))
        {
        }

        public BoolConstExpression(SourceSpan span, bool val) : base(span)
        {
            Value = val;
        }

        public override string ToString()
        {
            // Prints in .NET's capitalized form, True or False.
            return Value.ToString();
        }

        public override TypeDef Type => TypeDef.Bool;
        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            return new CodePrimitiveExpression(Value);
        }
    }
}
