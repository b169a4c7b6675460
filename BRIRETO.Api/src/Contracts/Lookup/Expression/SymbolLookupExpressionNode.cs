/*
 * An inner node of a symbol lookup expression tree, joining two subexpressions with an operator.
 */
using System;

using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Contracts.Lookup.Expression
{
    public sealed class SymbolLookupExpressionNode : ISymbolLookupExpression
    {
        public SymbolLookupExpressionNode(
            ISymbolLookupExpression left,
            SymbolLookupExpressionOperator @operator,
            ISymbolLookupExpression right)
        {
            // Only the operands are null-checked, left before right. The operator is stored as
            // given, unlike in ContractLoadExpressionNode.
            Left = left ?? throw new ArgumentNullException(nameof(left));
            Operator = @operator;
            Right = right ?? throw new ArgumentNullException(nameof(right));
        }

        public ISymbolLookupExpression Left { get; }

        public SymbolLookupExpressionOperator Operator { get; }

        public ISymbolLookupExpression Right { get; }
    }
}
