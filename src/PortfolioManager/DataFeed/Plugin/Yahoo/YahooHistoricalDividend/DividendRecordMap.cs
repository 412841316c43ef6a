using System.Globalization;
using CsvHelper.Configuration;

namespace PortfolioManager.DataFeed.Plugin.Yahoo
{
    /// <summary>
    /// Reads the "Date" and "Dividends" columns of Yahoo's dividend history download, with dates in
    /// the exact yyyy-MM-dd form and the rate in invariant notation.
    /// </summary>
    public sealed class DividendRecordMap : ClassMap<YahooHistoricalDividend.YahooDividendRecord>
    {
        public DividendRecordMap()
        {
            Map(o => o.ExDividendDate).Name("Date").TypeConverterOption.CultureInfo(CultureInfo.InvariantCulture)
                                      .TypeConverterOption.Format("yyyy-MM-dd");
            Map(o => o.RatePerUnit).Name("Dividends").TypeConverterOption.CultureInfo(CultureInfo.InvariantCulture);
        }
    }
}
