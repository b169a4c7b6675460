/*
 * Builds symbol lookup expression trees by giving the generic ExpressionTreeBuilder a factory that
 * joins two subexpressions into a SymbolLookupExpressionNode.
 */
using System.Collections.Generic;

using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Contracts.Lookup.Expression
{
    public sealed class SymbolLookupExpressionBuilder
        : ExpressionTreeBuilder<ISymbolLookupExpression, SymbolLookupExpressionOperator>
    {
        public SymbolLookupExpressionBuilder()
            : base(
                  (ISymbolLookupExpression a, SymbolLookupExpressionOperator o, ISymbolLookupExpression b) => {
                      return new SymbolLookupExpressionNode(a, o, b);
                  })
        {
        }

        /// <summary>
        /// Hides the base static Build and passes a fresh builder, so each call gets its own
        /// factory and callers supply only the nodes and the operator.
        /// </summary>
        public new static ISymbolLookupExpression Build(
            IReadOnlyList<ISymbolLookupExpression> nodes, SymbolLookupExpressionOperator @operator)
        {
            return ExpressionTreeBuilder<ISymbolLookupExpression, SymbolLookupExpressionOperator>.Build(
                new SymbolLookupExpressionBuilder(), nodes, @operator);
        }
    }
}
