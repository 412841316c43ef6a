using Xunit;

namespace PortfolioManager.Tests.Foundation
{
    public class BidirectionalMapTests
    {
        [Fact]
        public void AlternateMovedToAnotherKeyStillResolvesAfterTheOldKeyIsRemoved()
        {
            // As MessageManager keeps one subscriber key under the message types it subscribes to.
            var map = new BidirectionalMap<string, int, string>();
            map.AddWithAlternate("prices", 7, "first");
            map.AddWithAlternate("trades", 7, "second");

            map.RemoveByKey("prices");

            Assert.True(map.TryGetByAlternate(7, out var value));
            Assert.Equal("second", value);
        }
    }
}
