using Xunit;

namespace PortfolioManager.Tests.Util
{
    public class EnumerableExtensionsTests
    {
        [Fact]
        public void PrependPutsTheItemFirstAndAppendLast()
        {
            // Called through the class, so System.Linq's Prepend and Append are not the ones run.
            Assert.Equal(new[] { 0, 1, 2 }, EnumerableExtensions.Prepend(new[] { 1, 2 }, 0));
            Assert.Equal(new[] { 1, 2, 3 }, EnumerableExtensions.Append(new[] { 1, 2 }, 3));
        }
    }
}
