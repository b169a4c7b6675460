/*
 * Represents the inline conditional iff(condition, a, b), stored in Subs at positions 0, 1 and 2
 * in that order. Symbol lookup reports each missing part, and cast checking requires both values
 * to be numeric and the condition to be bool. Its type combines the two value types, and
 * generation emits a call to a method named iff with the condition cast to bool.
 */
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class IffExpression : Expression
    {

        /// <summary>
        /// These positions follow the order in which the constructor adds the parts.
        /// </summary>
        private Expression TrueExpression { get { return Subs[1]; } }
        private Expression FalseExpression { get { return Subs[2]; } }
        private Expression Condition { get { return Subs[0]; } }

        public IffExpression(Expression condition, Expression first, Expression second)
            : base(condition.SourceSpan)
        {
            Subs.Add(condition);
            Subs.Add(first);
            Subs.Add(second);
        }

        internal override void Walk(CompileContext context)
        {
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (Condition == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "IFF condition"));
                    if (TrueExpression == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "'true' expression"));
                    if (FalseExpression == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "'false' expression"));
                    break;

                case CompilePass.CastChecking:
                    CheckCast(TrueExpression.Type, TypeDef.Numeric, context, ErrorCode.NumericExpressionExpected);
                    CheckCast(FalseExpression.Type, TypeDef.Numeric, context, ErrorCode.NumericExpressionExpected);
                    CheckCast(Condition.Type, TypeDef.Bool, context, ErrorCode.LogicExpressionExpected);
                    break;
            }

            // The node's own checks run before base.Walk in each pass.
            base.Walk(context);
        }

        public override string ToString()
        {
            return string.Format("iff({0}, {1}, {2})", Condition, TrueExpression, FalseExpression);
        }

        public override TypeDef Type
        {
            // The result type is TrueExpression.Type combined with FalseExpression.Type.
            get { return TrueExpression.Type.Combine(FalseExpression.Type); }
        }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            // Because this is a method call, both value expressions are passed as arguments
            // whatever the condition is.
            return new CodeMethodInvokeExpression(
                new CodeMethodReferenceExpression(null, "iff"),
                g.CastedToBool(Condition), TrueExpression.Generate(g), FalseExpression.Generate(g));
        }
    }
}
