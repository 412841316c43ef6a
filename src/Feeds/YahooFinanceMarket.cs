namespace PortfolioManager.DataFeed.Plugin.Yahoo
{
    /// <summary>
    /// An exchange as the Yahoo feeds know it: its code, the suffix appended to a ticker symbol
    /// (".AX" for "BHP" gives "BHP.AX") and the delay of its quotes in minutes.
    /// </summary>
    public sealed class YahooFinanceMarket
    {
        private readonly string _marketName;
        private readonly string _tickerSymbolSuffix;
        private readonly int _delayInMinutes;

        public YahooFinanceMarket(string marketName, string tickerSymbolSuffix, int delayInMinutes)
        {
            _marketName = marketName;
            _tickerSymbolSuffix = tickerSymbolSuffix ?? string.Empty;
            _delayInMinutes = delayInMinutes;
        }

        public string MarketName => _marketName;

        public string TickerSymbolSuffix => _tickerSymbolSuffix;

        public int DelayInMinutes => _delayInMinutes;

        public override string ToString() => _marketName;
    }
}
