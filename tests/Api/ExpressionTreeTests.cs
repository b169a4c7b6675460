using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Contracts.Lookup;
using Xunit;

namespace BRIRETO.Tests.Api
{
    public class ExpressionTreeTests
    {
        private static IEnumerable<ISymbolLookupExpression> Leaves(ISymbolLookupExpression e)
        {
            if (e is SymbolLookupExpressionNode n)
            {
                foreach (var l in Leaves(n.Left)) yield return l;
                foreach (var r in Leaves(n.Right)) yield return r;
            }
            else yield return e;
        }

        private static int Depth(ISymbolLookupExpression e) =>
            e is SymbolLookupExpressionNode n ? 1 + Math.Max(Depth(n.Left), Depth(n.Right)) : 0;

        [Fact]
        public void CriteriaJoinIntoABalancedTreeKeepingTheirOrder()
        {
            var criteria = new List<ISymbolLookupExpression>();
            for (var i = 0; i < 5; i++) criteria.Add(new HasOptionsCriterion(i % 2 == 0));
            var tree = SymbolLookupExpressionBuilder.Build(criteria, SymbolLookupExpressionOperator.And);
            Assert.Equal(criteria, Leaves(tree));
            Assert.Equal(3, Depth(tree));
            Assert.Equal(SymbolLookupExpressionOperator.And, Assert.IsType<SymbolLookupExpressionNode>(tree).Operator);
            Assert.Same(criteria[0], SymbolLookupExpressionBuilder.Build(criteria.GetRange(0, 1), SymbolLookupExpressionOperator.Or));
            Assert.Throws<ArgumentException>(() => SymbolLookupExpressionBuilder.Build(new List<ISymbolLookupExpression>(), SymbolLookupExpressionOperator.Or));
        }

        [Fact]
        public void LoadTreeRefusesAnUndefinedOperator()
        {
            var leaves = new List<IContractLoadExpression> { new HasOptionsCriterion(true), new HasOptionsCriterion(false) };
            var tree = Assert.IsType<ContractLoadExpressionNode>(ContractLoadExpressionBuilder.Build(leaves, ContractLoadExpressionOperator.Or));
            Assert.Equal(ContractLoadExpressionOperator.Or, tree.Operator);
            Assert.Throws<InvalidEnumArgumentException>(() => ContractLoadExpressionBuilder.Build(leaves, (ContractLoadExpressionOperator)7));
        }
    }
}
