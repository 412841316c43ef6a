using System;

namespace PortfolioManager.DataFeed.Plugin.Yahoo.YahooHistoricalDividend
{
    /// <summary>
    /// One row of Yahoo's dividend history download: the ex-dividend date and the dividend paid per
    /// unit.
    /// </summary>
    public sealed class YahooDividendRecord
    {
        public DateTime ExDividendDate { get; set; }

        public decimal RatePerUnit { get; set; }
    }
}
