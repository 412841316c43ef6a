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
    }
}
