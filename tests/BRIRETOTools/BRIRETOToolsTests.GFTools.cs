using Xunit;

namespace BRIRETO.Tests.BRIRETOTools
{
    public partial class BRIRETOToolsTests
    {
        [Fact]
        public void AValueWithinTheToleranceIsZeroAndNotGreaterThanZero()
        {
            double nearZero = 0.1 + 0.2 - 0.3;
            Assert.True(nearZero.IsZero());
            Assert.False(((double?)nearZero).IsGreaterThanZero());
            Assert.True(((double?)nearZero).IsNullOrZero());
            Assert.False(0.001.IsZero());
        }
    }
}
