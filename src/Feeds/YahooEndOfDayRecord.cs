using System;

namespace PortfolioManager.DataFeed.Plugin.Yahoo.YahooEndOfDay
{
    /// <summary>
    /// One row of Yahoo's end-of-day CSV download (Date, Open, High, Low, Close, Adj Close,
    /// Volume); a price or volume the service leaves out is null.
    /// </summary>
    public sealed class YahooEndOfDayRecord
    {
        public DateTime Date { get; set; }

        public double? Open { get; set; }

        public double? High { get; set; }

        public double? Low { get; set; }

        public double? Close { get; set; }

        public double? AdjClose { get; set; }

        public int? Volume { get; set; }
    }
}
