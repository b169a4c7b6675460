/*
 * Handles a unary minus in the strategy-language syntax tree. During the cast-checking compile
 * pass it records an error unless the operand converts to numeric. It prints as the operand's text
 * with a leading minus sign, and emits CodeDOM that subtracts the operand from zero. Walk runs its
 * own check before passing the same context to the base walk.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    using BRIRETO.Clients.Charts.Custom.EL.Compiler;
    using BRIRETO.Clients.Charts.Custom.EL.Parser;
    using System.CodeDom;

    /// <summary>
    /// Represents a negative number expression.
    /// </summary>
    internal class NegativeExpression : UnaryExpression
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NegativeExpression"/> class.
        /// </summary>
        /// <param name="span">A <see cref="SourceSpan"/> indicating the source code area of the expression.</param>
        /// <param name="another">An <see cref="Expression"/> the expression after the negative operator.</param>
        public NegativeExpression(SourceSpan span, Expression another)
            : base(span, another)
        {
        }

        #endregion // Constructors

        #region Methods

        internal override void Walk(CompileContext context)
        {
            switch (context.CompilePass)
            {
                case EL.Compiler.CompilePass.CastChecking:
                    // Only this pass validates the operand; the error is anchored at the start of
                    // this expression's span and carries the operand.
                    if (!Original.Type.IsConvertedTo(TypeDef.Numeric))
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, EL.Compiler.ErrorCode.NumericExpressionExpected, Original));
                    break;
                case EL.Compiler.CompilePass.SymbolLooking:
                    break;
                case EL.Compiler.CompilePass.TypeAdjustment:
                    break;
            }
            // This runs for every pass, even after an error is recorded.
            base.Walk(context);
        }

        /// <summary>
        /// Returns the expression as source text with a leading minus sign.
        /// </summary>
        /// <returns>A <see cref="System.String"/> representing this instance.</returns>
        public override string ToString()
        {
            // No parentheses are added, so an operand printing as x yields -x.
            return "-" + Original.ToString();
        }

        #endregion // Methods

        #region Overrides

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            // A double zero minus the operand: an operand generating 5 becomes 0.0 - 5, which
            // evaluates to -5.
            return new CodeBinaryOperatorExpression(
                new CodePrimitiveExpression(0.0),
                CodeBinaryOperatorType.Subtract,
                Original.Generate(g));
        }

        #endregion
    }
}
