using Sample;
using Xunit;

namespace BRIRETO.Tests.Sample
{
    public class MyMathTests
    {
        [Fact]
        public void LogisticFunctionIsHalfAtZeroAndSymmetric()
        {
            Assert.Equal(0.5, MyMath.LogisticFunction(0), 12);
            Assert.Equal(1.0 / (1.0 + System.Math.Exp(-2)), MyMath.LogisticFunction(2), 12);
            Assert.Equal(1.0, MyMath.LogisticFunction(2) + MyMath.LogisticFunction(-2), 12);
        }
    }
}
