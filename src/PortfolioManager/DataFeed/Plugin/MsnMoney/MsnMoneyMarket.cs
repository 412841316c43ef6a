/*
 * Immutable pair of a market name and a ticker symbol template, both fixed by the constructor and
 * exposed read-only; neither string is checked, so null or empty values are kept as given.
 */
namespace PortfolioManager.DataFeed.Plugin.MsnMoney
{
    public class MsnMoneyMarket
    {
        private readonly string _marketName;
        private readonly string _tickerSymbolTemplate;


        public MsnMoneyMarket(string marketName, string tickerSymbolTemplate)
        {
            _marketName = marketName;
            _tickerSymbolTemplate = tickerSymbolTemplate;
        }


        public string MarketName => _marketName;

        public string TickerSymbolTemplate => _tickerSymbolTemplate;
    }
}
