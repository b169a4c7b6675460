/*
 * One label of a case. A label is a single value, a range given by two values, or a comparison
 * that has no left operand. Each form becomes a boolean test against the parent switch's temporary
 * variable, which holds the switch value. The parent's TempVariable must be ready by CastChecking
 * and by Generate.
 */
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    // первые два выражения в операторе switch
    internal class SwitchCaseCondition : Expression
    {
        private Expression Expr { get { return Subs[0]; } }

        /// <summary>
        /// Null unless the label is a range.
        /// </summary>
        private Expression ToExpr { get { return Subs.Count > 1 ? Subs[1] : null; } }

        private readonly SwitchStatement Parent;

        /// <summary>
        /// True once a comparison with no left side has been completed with the temporary; such a
        /// label is then generated as is and skips the cast check against the switch condition's
        /// type.
        /// </summary>
        private bool Substantiated = false;

        public SwitchCaseCondition(SwitchStatement Parent, Expression expr, Expression to_expr)
            : base(expr.SourceSpan)
        {
            this.Parent = Parent;

            Subs.Add(expr);
            if (to_expr != null)
                Subs.Add(to_expr);
        }

        internal override void Walk(CompileContext context)
        {
            // Only a single-value label qualifies. The left operand is filled in before base.Walk,
            // so the new identifier is walked and typed in the same CastChecking pass.
            if (ToExpr == null &&  context.CompilePass == CompilePass.CastChecking)
            {
                BinaryExpression bexp = this.Expr as BinaryExpression;

                if (bexp != null && bexp.Left == null)
                {
                    Substantiated = true;

                    bexp.Left = new IdentifierExpression(this.SourceSpan, Parent.TempVariable);
                }
            }

            base.Walk(context);

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (this.Expr == null)
                    {
                        context.Errors.Add(new EasyLanguageError(this.SourceSpan.Start, ErrorCode.MissedExpression, "switch condition"));
                        break;
                    }

                    BinaryExpression bexp = this.Expr as BinaryExpression;
                    // A logical binary expression used as the start of a range is reported.
                    if (bexp != null && this.ToExpr != null && bexp.IsLogical)
                        context.Errors.Add(new EasyLanguageError(bexp.SourceSpan.Start, ErrorCode.LogicExpressionExpected, bexp));
                    break;

                case CompilePass.CastChecking:
                    // Each value of a plain label or a range must be castable to the type of the
                    // parent's condition.
                    if (!Substantiated)
                    {
                        foreach (Expression sub in this.Subs)
                        {
                            CheckCast(Parent.Condition.Type, sub.Type, context, ErrorCode.IncorrectCasting);
                        }
                    }
                    break;
            }
        }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            var tempVarName = Parent.TempVariable.NameNET;
            
            // A plain label becomes temp == value; a completed comparison is already boolean and
            // is emitted as it stands.
            if (ToExpr == null)
            {
                if (Substantiated)
                    return this.Expr.Generate(g);

                else
                    return new CodeBinaryOperatorExpression(new CodeFieldReferenceExpression(null, tempVarName), CodeBinaryOperatorType.ValueEquality, this.Expr.Generate(g));
            }
            else
            {
                // A range is inclusive at both ends: for 1 to 5 the test is 1 <= temp && temp <=
                // 5, so both 1 and 5 match.
                return new CodeBinaryOperatorExpression(
                    new CodeBinaryOperatorExpression(Expr.Generate(g), CodeBinaryOperatorType.LessThanOrEqual, new CodeFieldReferenceExpression(null, tempVarName)),
                    CodeBinaryOperatorType.BooleanAnd,
                    new CodeBinaryOperatorExpression(new CodeFieldReferenceExpression(null, tempVarName), CodeBinaryOperatorType.LessThanOrEqual, ToExpr.Generate(g))
                    );
            }
        }

        // Обязательное для Expression
        public override TypeDef Type
        {
            get { return TypeDef.Numeric; }
        }
    }
}
