/*
 * String literal node of type String; its text is emitted as a CodePrimitiveExpression.
 */
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    // "10"
    internal class StringConstExpression : ConstExpression
    {
        public readonly string Value;

        public StringConstExpression(SourceSpan SourceSpan, string val)
            : base(SourceSpan)
        {
            this.Value = val;

            // With a source span and a value that starts with a double quote, the first and last
            // characters are dropped, so the quoted text "10" becomes 10. A value built without a
            // span keeps its text as given.
            if (SourceSpan != null && !string.IsNullOrEmpty(this.Value))
                if (val[0] == '\"')
                    this.Value = this.Value.Substring(1, this.Value.Length - 2);
        }

        /// <summary>
        /// Puts the quotes back for display.
        /// </summary>
        public override string ToString()
        {
            return "\"" + this.Value + "\"";
        }

        public override TypeDef Type
        {
            get { return TypeDef.String; }
        }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            return new CodePrimitiveExpression(this.Value);
        }
    }
}
