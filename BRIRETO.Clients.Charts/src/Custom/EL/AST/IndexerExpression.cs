/*
 * Holds one or more index expressions written inside brackets. Walk reports missing entries during
 * symbol lookup and non-numeric indices during cast checking. GetList converts each index to an
 * int CodeDom expression, and LookbackDepth turns a single constant index into a history depth,
 * with int.MaxValue whenever the depth cannot be fixed.
 */
using System.CodeDom;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using SourceSpan = BRIRETO.Clients.Charts.Custom.EL.Parser.SourceSpan;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class IndexerExpression : Expression
    {
        public IndexerExpression(SourceSpan span, Expression index) : base(span)
        {
            AddAnother(index);
        }

        /// <summary>
        /// Appends a further index for a comma-separated list, keeping source order.
        /// </summary>
        internal void AddAnother(Expression one_index)
        {
            Subs.Add(one_index);
        }


        internal override void Walk(CompileContext context)
        {
            // Each index is checked on its own, and a cast error is placed at that index's span
            // rather than the indexer's.
            foreach (Expression expr in Subs)
            {
                switch (context.CompilePass)
                {
                    case CompilePass.SymbolLooking:
                        if (expr == null)
                            context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "indexer"));
                        break;

                    case CompilePass.CastChecking:
                        if (!expr.Type.IsConvertedTo(TypeDef.Numeric))
                            context.Errors.Add(new EasyLanguageError(expr.SourceSpan.Start, ErrorCode.NumericExpressionExpected, expr));
                        break;
                }
            }

            base.Walk(context);
        }


        public override string ToString()
        {
            string res = string.Empty;
            foreach (Expression expr in Subs)
            {
                if (res != string.Empty)
                    res += ", ";
                res += expr.ToString();
            }
            // Produces text such as "[1, 2]".
            return "[" + res + "]";
        }

        public override TypeDef Type
        {
            // An indexer is not a value by itself: its type is Void and Generate throws, so
            // callers use GetList.
            get { return TypeDef.Void; }
        }

        internal CodeExpression[] GetList(CodeDomGenerator g)
        {
            // Each index is cast to int, in source order.
            return Subs.ConvertAll(e => g.CastedToInt(e)).ToArray();
        }

        internal override CodeExpression Generate(CodeDomGenerator g)
        {
            throw new System.NotSupportedException();
        }

        internal int LookbackDepth
        {
            get
            {
                // Two or more indices give int.MaxValue.
                if (Subs.Count == 1)
                    return GetLookbackDepth(Subs[0]);
                return int.MaxValue;
            }
        }

        internal static int GetLookbackDepth(Expression expr)
        {
            // Numeric constants are rounded with Math.Round, which rounds halves to even, so 2.6
            // gives 3 and 2.5 gives 2; true gives 1 and false gives 0.
            NumericConstExpression num = expr as NumericConstExpression;
            if (num != null)
                return (int)System.Math.Round(num.Value);

            BoolConstExpression b = expr as BoolConstExpression;
            if (b != null)
                return b.Value ? 1 : 0;

            return int.MaxValue;
        }
    }
}
