/*
 * Base for expressions with a single operand, kept as the first entry of Subs. The node's type is
 * the operand's type, and walking either descends into the operand or reports a missed expression
 * when the operand is null.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal abstract class UnaryExpression : Expression
    {
        protected Expression Original
        {
            get { return Subs[0]; }
        }

        protected UnaryExpression(SourceSpan span, Expression another) : base(span)
        {
            Subs.Add(another);
        }

        public override TypeDef Type
        {
            get { return Original.Type; }
        }

        internal override void Walk(CompileContext context)
        {
            if (Original != null)
            {
                Original.Walk(context);
            }
            else
            {
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "unary expression"));
            }
        }
    }
}
