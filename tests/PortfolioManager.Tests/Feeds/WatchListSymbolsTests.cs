using System;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    /// <summary>
    /// The symbol list a user pastes into the watch-list and ticker windows, as the windows split it
    /// before adding the symbols.
    /// </summary>
    public class WatchListSymbolsTests
    {
        [Fact]
        public void PastedListSplitsOnCommasSpacesAndLines()
        {
            Assert.Equal(new[] { "BHP", "CBA", "NAB", "WES" }, ArgumentValidator.SplitSymbols("BHP, CBA\r\nNAB;;  WES\nbhp"));
        }

        [Fact]
        public void ListWithNoSymbolIsRefused()
        {
            Assert.Throws<FormatException>(() => ArgumentValidator.SplitSymbols(" ,;\r\n"));
        }
    }
}
