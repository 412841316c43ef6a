using System;
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;
using PortfolioManager.DataFeed.Plugin.Yahoo;
using PortfolioManager.DataFeed.Plugin.Yahoo.YahooEndOfDay;
using PortfolioManager.DataFeed.Plugin.Yahoo.YahooHistoricalDividend;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    public class YahooCsvTests
    {
        private static CsvReader Open(string text)
        {
            var config = new CsvConfiguration(CultureInfo.InvariantCulture) { HasHeaderRecord = true };
            return new CsvReader(new StringReader(text), config);
        }

        // The end-of-day feed reads Yahoo's download with YahooRecordMap; a placeholder cell gives
        // no value, and the feed then skips that row.
        [Fact]
        public void EndOfDayPlaceholderCellReadsAsNoValue()
        {
            string placeholder = ResourceStrings.Lookup(-467443948);
            string text = "Date,Open,High,Low,Close,Adj Close,Volume\n"
                + "2024-01-02,1.5,2,1,1.75,1.7,100\n"
                + "2024-01-03," + placeholder + ",2,1,1.8,1.8," + placeholder + "\n";
            using (var reader = Open(text))
            {
                reader.Context.RegisterClassMap<YahooRecordMap>();
                reader.Read();
                reader.ReadHeader();

                Assert.True(reader.Read());
                var first = reader.GetRecord<YahooEndOfDayRecord>();
                Assert.Equal(new DateTime(2024, 1, 2), first.Date);
                Assert.Equal(1.75, first.Close);
                Assert.Equal(100, first.Volume);

                Assert.True(reader.Read());
                var second = reader.GetRecord<YahooEndOfDayRecord>();
                Assert.Null(second.Open);
                Assert.Null(second.Volume);
                Assert.Equal(1.8, second.Close);
            }
        }

        [Fact]
        public void DividendRowGivesExDateAndRate()
        {
            using (var reader = Open("Date,Dividends\n2024-02-09,0.24\n"))
            {
                reader.Context.RegisterClassMap<DividendRecordMap>();
                reader.Read();
                reader.ReadHeader();
                reader.Read();
                var record = reader.GetRecord<YahooDividendRecord>();

                Assert.Equal(new DateTime(2024, 2, 9), record.ExDividendDate);
                Assert.Equal(0.24m, record.RatePerUnit);
            }
        }

        // The Yahoo feeds append the chosen market's suffix to the symbol; Nasdaq symbols go as
        // they are.
        [Fact]
        public void NasdaqMarketAddsNoSuffix()
        {
            var nasdaq = Array.Find(YahooFinanceMarketRegistry.GetYahooMarkets(), market => market.MarketName == "NAS");

            Assert.Equal("MSFT", "MSFT" + nasdaq.TickerSymbolSuffix);
        }
    }
}
