using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Api.Utils
{
    /// <summary>
    /// Joins a list of expressions with one operator into a balanced binary tree, so that its depth
    /// grows with the logarithm of the number of leaves.
    /// </summary>
    public class ExpressionTreeBuilder<TExpression, TOperator>
    {
        private readonly Func<TExpression, TOperator, TExpression, TExpression> _createNode;

        public ExpressionTreeBuilder(Func<TExpression, TOperator, TExpression, TExpression> createNode)
        {
            _createNode = createNode ?? throw new ArgumentNullException(nameof(createNode));
        }

        public TExpression Build(IReadOnlyList<TExpression> nodes, TOperator @operator)
        {
            if (nodes == null) throw new ArgumentNullException(nameof(nodes));
            if (nodes.Count == 0) throw new ArgumentException("At least one expression is needed.", nameof(nodes));
            return Build(nodes.ToArray(), 0, nodes.Count, @operator);
        }

        public static TExpression Build(
            ExpressionTreeBuilder<TExpression, TOperator> builder, IReadOnlyList<TExpression> nodes, TOperator @operator)
        {
            return builder.Build(nodes, @operator);
        }

        private TExpression Build(TExpression[] nodes, int start, int count, TOperator @operator)
        {
            if (count == 1) return nodes[start];
            var left = count / 2;
            return _createNode(Build(nodes, start, left, @operator), @operator, Build(nodes, start + left, count - left, @operator));
        }
    }
}
