using BRIRETO.Collections;
using Xunit;

namespace BRIRETO.Tests.Collections
{
    public partial class CollectionsTests
    {
        [Fact]
        public void RangeMapMapsOnlyTheKeysAdded()
        {
            var map = new RangeMap<string>();
            map.Add(1, "x");
            map.Add(5, "x");
            map.Add(3, "x");
            Assert.False(map.Contains(2));
            Assert.False(map.Contains(4));
            Assert.True(map.Contains(3) && map.Contains(5));
            map.Add(10, "y");
            map.Add(8, "y");
            Assert.False(map.Contains(9));
        }
    }
}
