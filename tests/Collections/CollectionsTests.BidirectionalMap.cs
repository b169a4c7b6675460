using BRIRETO.Collections.Dictionaries;
using Xunit;

namespace BRIRETO.Tests.Collections
{
    public partial class CollectionsTests
    {
        [Fact]
        public void BidirectionalMapReassignedKeyOrValueDropsItsOldPair()
        {
            var map = new BidirectionalMap<int, string>();
            map[1] = "a";
            map[1] = "b";
            Assert.False(map.ContainsValue("a"));
            Assert.True(map.Lookup("b").IsSome);

            map[2] = "b";
            Assert.False(map.ContainsKey(1));
            Assert.Equal(new[] { 2 }, map.Keys);
            Assert.Equal(2, map.Lookup("b").IfNone(0));
        }
    }
}
