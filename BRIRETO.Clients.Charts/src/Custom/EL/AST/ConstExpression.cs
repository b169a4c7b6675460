/*
 * Base for literal expressions. Walk does nothing on any pass, EnforceSeries never turns a literal
 * into a series, and IsMutable is always false.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal abstract class ConstExpression : Expression
    {
        protected ConstExpression(SourceSpan SourceSpan) : base(SourceSpan)
        {
        }

        internal override void Walk(CompileContext context)
        {
        }

        public override void EnforceSeries(CompileContext context, int depth)
        {
        }

        public override bool IsMutable => false;
    }
}
