/*
 * Immutable pair of a market description and a market name, both set once in the constructor and
 * exposed through read-only properties; the strings are stored as given, without any check.
 */
namespace PortfolioManager.DataFeed.Plugin.AlphaVantage
{
    public class AlphaVantageMarket
    {
        private readonly string _marketDescription;
        private readonly string _marketName;


        public AlphaVantageMarket(string marketDescription, string marketName)
        {
            _marketDescription = marketDescription;
            _marketName = marketName;
        }


        public string MarketDescription => _marketDescription;

        public string MarketName => _marketName;
    }
}
