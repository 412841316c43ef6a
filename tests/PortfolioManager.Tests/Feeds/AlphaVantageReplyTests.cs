using System;
using Newtonsoft.Json;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    public class AlphaVantageReplyTests
    {
        // The settings AlphaVantageDataFeed reads its daily reply with.
        private static readonly JsonSerializerSettings DailySettings = new JsonSerializerSettings
        {
            DateFormatString = "yyyy-MM-dd",
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
            DateParseHandling = DateParseHandling.DateTime
        };

        [Fact]
        public void DailySeriesReplyIsReadByDate()
        {
            const string json = @"{
  ""Meta Data"": { ""1. Information"": ""Daily Prices"", ""2. Symbol"": ""IBM"", ""3. Last Refreshed"": ""2024-01-03"", ""4. Output Size"": ""Compact"", ""5. Time Zone"": ""US/Eastern"" },
  ""Time Series (Daily)"": {
    ""2024-01-03"": { ""1. open"": ""161.0"", ""2. high"": ""161.73"", ""3. low"": ""160.08"", ""4. close"": ""160.1"", ""5. adjusted close"": ""158.5"", ""6. volume"": ""4086100"", ""7. dividend amount"": ""0.0000"", ""8. split coefficient"": ""1.0"" },
    ""2024-01-02"": { ""1. open"": ""162.83"", ""2. high"": ""163.29"", ""3. low"": ""160.38"", ""4. close"": ""161.5"", ""5. adjusted close"": ""159.9"", ""6. volume"": ""4250400"", ""7. dividend amount"": ""0.0000"", ""8. split coefficient"": ""1.0"" }
  }
}";

            StockSeriesResponse reply = JsonConvert.DeserializeObject<StockSeriesResponse>(json, DailySettings);

            Assert.Equal("IBM", reply.MetaData.Symbol);
            Assert.Equal("US/Eastern", reply.MetaData.TimeZone);
            Assert.Equal(2, reply.DailySeries.Count);
            Assert.Equal(160.1, reply.DailySeries[new DateTime(2024, 1, 3)].Close);
            Assert.Equal(4250400, reply.DailySeries[new DateTime(2024, 1, 2)].Volume);
        }

        [Fact]
        public void IntradayMetaDataIsReadWithItsOwnNumbering()
        {
            const string json = @"{ ""Meta Data"": { ""1. Information"": ""Intraday Prices"", ""2. Symbol"": ""IBM"", ""3. Last Refreshed"": ""2024-01-03 19:55:00"", ""4. Interval"": ""5min"", ""5. Output Size"": ""Compact"", ""6. Time Zone"": ""US/Eastern"" } }";

            StockSeriesResponse reply = JsonConvert.DeserializeObject<StockSeriesResponse>(json);

            Assert.Equal("5min", reply.MetaData.Interval);
            Assert.Equal("Compact", reply.MetaData.OutputSize);
            Assert.Equal("US/Eastern", reply.MetaData.TimeZone);
        }
    }
}
