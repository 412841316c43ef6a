namespace PortfolioManager.DataFeed.Plugin.Yahoo
{
    /// <summary>
    /// Names of the Yahoo feeds' settings: the group the market picker is shown in, as the Yahoo
    /// Finance tick feed names it.
    /// </summary>
    public static class YahooFinanceDataFeedSelectionParameters
    {
        public const string YAHOO_MARKET = "Market";
    }
}
