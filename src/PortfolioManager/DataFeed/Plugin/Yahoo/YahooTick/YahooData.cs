using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PortfolioManager.DataFeed.Plugin.Yahoo
{
    /// <summary>
    /// One quote of Yahoo's quote service, with the fields the tick and ticker information feeds
    /// read. The market time comes as Unix seconds (UTC).
    /// </summary>
    public sealed class YahooData
    {
        [JsonProperty("regularMarketTime")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime RegularMarketTime { get; set; }

        [JsonProperty("regularMarketPrice")]
        public double RegularMarketPrice { get; set; }

        [JsonProperty("regularMarketVolume")]
        public double RegularMarketVolume { get; set; }

        [JsonProperty("bid")]
        public double Bid { get; set; }

        [JsonProperty("bidSize")]
        public double BidSize { get; set; }

        [JsonProperty("ask")]
        public double Ask { get; set; }

        [JsonProperty("askSize")]
        public double AskSize { get; set; }

        [JsonProperty("longName")]
        public string LongName { get; set; }

        [JsonProperty("fiftyTwoWeekHigh")]
        public double? FiftyTwoWeekHigh { get; set; }

        [JsonProperty("fiftyTwoWeekLow")]
        public double? FiftyTwoWeekLow { get; set; }

        [JsonProperty("fiftyDayAverage")]
        public double? FiftyDayAverage { get; set; }

        [JsonProperty("twoHundredDayAverage")]
        public double? TwoHundredDayAverage { get; set; }

        [JsonProperty("epsTrailingTwelveMonths")]
        public decimal? EpsTrailingTwelveMonths { get; set; }

        [JsonProperty("bookValue")]
        public decimal? BookValue { get; set; }

        [JsonProperty("trailingPE")]
        public decimal? TrailingPE { get; set; }

        [JsonProperty("marketCap")]
        public long? MarketCap { get; set; }
    }
}
