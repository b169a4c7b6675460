/*
 * Builds contract load expression trees by handing the generic ExpressionTreeBuilder a factory
 * that joins two subexpressions into a ContractLoadExpressionNode. Because every join goes through
 * that node, its operator and null checks apply to each pair.
 */
using System.Collections.Generic;

using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Api.Contracts.Load.Expression
{
    public sealed class ContractLoadExpressionBuilder
        : ExpressionTreeBuilder<IContractLoadExpression, ContractLoadExpressionOperator>
    {
        public ContractLoadExpressionBuilder()
            : base(
                  (IContractLoadExpression l, ContractLoadExpressionOperator o, IContractLoadExpression r) => {
                      return new ContractLoadExpressionNode(l, o, r);
                  })
        {
        }

        /// <summary>
        /// Hides the base static Build with new and passes in a fresh builder, so callers supply
        /// only the nodes and the operator.
        /// </summary>
        public new static IContractLoadExpression Build(
            IReadOnlyList<IContractLoadExpression> nodes, ContractLoadExpressionOperator @operator)
        {
            return ExpressionTreeBuilder<IContractLoadExpression, ContractLoadExpressionOperator>.Build(
                new ContractLoadExpressionBuilder(), nodes, @operator);
        }
    }
}
