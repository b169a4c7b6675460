using System.Collections.Generic;
using Xunit;

namespace BRIRETO.Tests.Collections
{
    public partial class CollectionsTests
    {
        [Fact]
        public void ImmutableMapOfPairsTakesNoneOrTheLastValueOfAKey()
        {
            Assert.True(BRIRETO.Collections.Immutable.Map<string, int>.Create(new KeyValuePair<string, int>[0]).Get("a").IsNone);

            var map = BRIRETO.Collections.Immutable.Map<string, int>.Create(new[] { new KeyValuePair<string, int>("a", 1), new KeyValuePair<string, int>("a", 2) });
            Assert.Equal(2, map.Get("a").IfNone(0));
            Assert.Single(map.ToEnumerable());
        }
    }
}
