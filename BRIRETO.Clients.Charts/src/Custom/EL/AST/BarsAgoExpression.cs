/*
 * Reads a data expression a number of bars back; the data is Subs[0] and the offset is Subs[1].
 * Across the passes it reports missing operands and forces the data to be a series deep enough for
 * the offset. It then checks that the data is a series and the offset is numeric, and walks its
 * operands after these checks on every pass. Its type is the data's type, and it generates an
 * indexer with the offset converted to int.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using System.CodeDom;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class BarsAgoExpression : Expression
    {
        private Expression Expr => Subs[0];
        private Expression Ago => Subs[1];

        public BarsAgoExpression(SourceSpan span, Expression expr, Expression ago) : base(span)
        {
            Subs.Add(expr);
            Subs.Add(ago);
        }

        internal override void Walk(CompileContext context)
        {
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (Expr == null)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "'data' expression"));
                    }
                    if (Ago == null)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "'ago' expression"));
                    }
                    break;

                case CompilePass.TypeAdjustment:
                    // The depth the data series has to support is derived from the offset
                    // expression.
                    Expr.EnforceSeries(context, IndexerExpression.GetLookbackDepth(Ago));
                    break;

                case CompilePass.CastChecking:
                    if (Expr.Type.ComplexType != ComplexType.Series)
                    {
                        context.Errors.Add(new EasyLanguageError(Expr.SourceSpan.Start, ErrorCode.SeriesExpected, Expr));
                    }

                    if (!Ago.Type.IsConvertedTo(TypeDef.Numeric))
                    {
                        context.Errors.Add(new EasyLanguageError(Ago.SourceSpan.Start, ErrorCode.NumericExpressionExpected, Ago));
                    }
                    break;
            }
            base.Walk(context);
        }

        /// <summary>
        /// Only the data expression is forced into a series; the offset stays a plain value.
        /// </summary>
        public override void EnforceSeries(CompileContext context, int depth)
        {
            Expr.EnforceSeries(context, depth);
        }

        public override string ToString()
        {
            return $"({Expr})[{Ago}]";
        }

        public override TypeDef Type => Expr.Type;

        public override bool HasFutureReference
        {
            get
            {
                // A negative constant offset reads a later bar, so for example an offset of -1
                // marks the expression as referring to the future. Any other offset falls back to
                // the operands' own flags.
                if (Ago is NumericConstExpression && (Ago as NumericConstExpression).Value < 0)
                    return true;

                return base.HasFutureReference;
            }
        }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            var ago = g.CastedToInt(Ago);
            return new CodeIndexerExpression(Expr.Generate(g), ago);
        }
    }
}
