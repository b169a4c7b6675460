/*
 * Represents a value followed by a bracketed indexer, such as x[1], with the base at Subs[0] and
 * the IndexerExpression at Subs[1]. For an array base the index selects an element. For any other
 * base it is a lookback, so type adjustment calls EnforceSeries on the base with the indexer's
 * lookback depth, and generation emits an indexer on the base reference while the generator's
 * SeriesOffsetRequired count is raised.
 */
using System.CodeDom;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using SourceSpan = BRIRETO.Clients.Charts.Custom.EL.Parser.SourceSpan;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class IndexedExpression : Expression
    {
        public IndexedExpression(SourceSpan span, Expression expr, IndexerExpression indexer) : base(span)
        {
            Subs.Add(expr);
            Subs.Add(indexer);
        }

        private Expression Expr { get { return Subs[0]; } }

        /// <summary>
        /// The as cast gives null if Subs[1] is not an IndexerExpression.
        /// </summary>
        private IndexerExpression Indexer { get { return Subs[1] as IndexerExpression; } }

        public override IdentifierExpression BaseIdentifier
        {
            // Passes through to the base, so close[3] reports close as its identifier.
            get { return Expr.BaseIdentifier; }
        }

        internal override void Walk(CompileContext context)
        {
            // Operands are walked before this node's own checks, so Expr.Type is known in
            // TypeAdjustment.
            base.Walk(context);
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (Expr == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "indexed variable"));
                    if (Indexer == null)
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "indexer"));
                    break;

                case CompilePass.TypeAdjustment:
                    // For close[3] this calls close.EnforceSeries(context, 3); an index that is
                    // not a constant gives int.MaxValue.
                    if (Expr.Type.ComplexType != ComplexType.Array)
                        Expr.EnforceSeries(context, Indexer.LookbackDepth);
                    break;

                case CompilePass.CastChecking:
                case CompilePass.ConstantOptimization:
                    break;
            }
        }


        /// <summary>
        /// Does nothing, so asking an already indexed expression such as x[1] to be a series has no
        /// effect.
        /// </summary>
        public override void EnforceSeries(CompileContext context, int depth)
        {
        }


        public override string ToString()
        {
            return string.Format("{0}{1}", Expr, Indexer);
        }

        public override TypeDef Type
        {
            get { return Expr.Type.Indexed; }
        }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            // Arrays take every index from GetList as a direct element access.
            if (Expr.Type.ComplexType == ComplexType.Array)
                return new CodeArrayIndexerExpression(Expr.Generate(g), Indexer.GetList(g));

            // The count is raised only while the base expression is generated, and the finally
            // block restores it even on an exception.
            g.SeriesOffsetRequired++;
            CodeExpression exp;
            try
            {
                exp = Expr.Generate(g);
            }
            finally
            {
                g.SeriesOffsetRequired--;
            }
            return new CodeIndexerExpression(exp, Indexer.GetList(g).ToArray());
        }
    }
}
