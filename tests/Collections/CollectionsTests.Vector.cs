using System.Linq;
using Xunit;

namespace BRIRETO.Tests.Collections
{
    public partial class CollectionsTests
    {
        [Fact]
        public void VectorPrependKeepsTheOrderOfItemsOverSeveralChunks()
        {
            var vector = BRIRETO.Collections.Immutable.Vector<int>.Create(Enumerable.Range(100, 10))
                .Prepend(Enumerable.Range(0, 70));
            Assert.Equal(Enumerable.Range(0, 70).Concat(Enumerable.Range(100, 10)), vector.ToEnumerable());
            Assert.Equal(69, vector[69]);
        }
    }
}
