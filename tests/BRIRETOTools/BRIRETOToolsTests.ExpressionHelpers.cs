using System;
using System.Linq.Expressions;
using Xunit;

namespace BRIRETO.Tests.BRIRETOTools
{
    public partial class BRIRETOToolsTests
    {
        [Fact]
        public void EvaluateReadsAnElementOfAnArrayOfValues()
        {
            var prices = new[] { 10.5, 11.25 };
            Expression<Func<double>> second = () => prices[1];
            Assert.Equal(ExpressionType.ArrayIndex, second.Body.NodeType);
            Assert.Equal(11.25, second.Body.Evaluate());
        }
    }
}
