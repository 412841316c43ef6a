using Xunit;

namespace PortfolioManager.Tests.Foundation
{
    public class PropertyDependencyTreeTests
    {
        [Fact]
        public void RemovingTheLastValueOfAKeyRemovesTheKey()
        {
            var index = new PropertyDependencyTree<string, int>();
            index.Add("a", 1);
            index.Add("a", 2);

            Assert.True(index.Remove("a", 1));
            Assert.True(index.ContainsKey("a"));
            Assert.True(index.Remove("a", 2));
            Assert.False(index.ContainsKey("a"));
            Assert.False(index.Remove("a", 2));
        }

        [Fact]
        public void MergingKeepsTheValuesOfAKeyFromEveryDictionary()
        {
            var first = new PropertyDependencyTree<string, int>();
            first.Add("a", 1);
            var second = new PropertyDependencyTree<string, int>();
            second.Add("a", 2);
            second.Add("b", 3);

            var merged = DictionaryMerger.Merge(new System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IReadOnlyCollection<int>>[] { first, second });

            Assert.Equal(new[] { 1, 2 }, merged["a"]);
            Assert.Equal(new[] { 3 }, merged["b"]);
        }
    }
}
