using System.Linq;
using BRIRETO.Collections.Tree;
using Xunit;

namespace BRIRETO.Tests.Collections
{
    public partial class CollectionsTests
    {
        [Fact]
        public void TrieFindsItemsByTheirWordsAndForgetsRemovedOnes()
        {
            var trie = new Trie<string>(System.Collections.Generic.EqualityComparer<string>.Default, s => s.Split(' '), true);
            trie.Add("ACME TOOLS");
            trie.Add("ACME FOODS");
            Assert.Equal(new[] { "ACME TOOLS" }, trie.GetList("acme tools", TrieSearchMode.Everything).ToArray());

            trie.Remove("ACME TOOLS");
            Assert.Empty(trie.GetList("TOOLS", TrieSearchMode.StartsWithOnly));
            Assert.Equal(new[] { "ACME FOODS" }, trie.GetList("ACME", TrieSearchMode.Everything).ToArray());
        }
    }
}
