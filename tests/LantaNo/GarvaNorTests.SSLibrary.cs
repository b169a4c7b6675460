using GarvaNor;
using Xunit;

namespace BRIRETO.Tests.LantaNo
{
    public partial class GarvaNorTests
    {
        [Fact]
        public void ConversionsOfTextThatIsNoNumberGiveTheCallersDefault()
        {
            Assert.Equal(300, SSLibrary.StrToInt("", 300));
            Assert.Equal(247, SSLibrary.StrToInt(null, 247));
            Assert.Equal(-1L, SSLibrary.StrToLong("x", -1));
            Assert.Equal(1.5f, SSLibrary.StrToFloat("", 1.5f));
            Assert.Equal(42, SSLibrary.StrToInt("42", 300));
        }
    }
}
