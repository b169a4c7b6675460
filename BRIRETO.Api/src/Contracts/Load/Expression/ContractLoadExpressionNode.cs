/*
 * An inner node of a contract load expression tree, joining two subexpressions with an operator.
 */
using System;
using System.ComponentModel;

using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Api.Contracts.Load.Expression
{
    public sealed class ContractLoadExpressionNode : IContractLoadExpression
    {
        public ContractLoadExpressionNode(
            IContractLoadExpression left,
            ContractLoadExpressionOperator @operator,
            IContractLoadExpression right)
        {
            // The operator is checked first, so an undefined operator throws
            // InvalidEnumArgumentException even when an operand is also null; the left operand is
            // checked before the right.
            if (!GFEnum.IsDefined(@operator)) {
                throw new InvalidEnumArgumentException(nameof(@operator), (int)@operator, typeof(ContractLoadExpressionOperator));
            }

            Left = left ?? throw new ArgumentNullException(nameof(left));
            Operator = @operator;
            Right = right ?? throw new ArgumentNullException(nameof(right));
        }

        public IContractLoadExpression Left { get; }

        public ContractLoadExpressionOperator Operator { get; }

        public IContractLoadExpression Right { get; }
    }
}
