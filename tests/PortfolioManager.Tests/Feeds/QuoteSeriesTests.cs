using System;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    /// <summary>
    /// A ticker's quote series as the feed engine and the ticker pages use it: stored quotes are
    /// loaded on demand and handed out as snapshots.
    /// </summary>
    public class QuoteSeriesTests
    {
        private sealed class Day : IReadOnlyQuote
        {
            public QuoteStatus QuoteStatus { get; set; }
            public DateTime DateTime { get; init; }
            public double Close { get; init; }
            public double Open => Close;
            public double High => Close;
            public double Low => Close;
            public double Volume => 0;
            public double Aux1 => 0;
            public double Aux2 => 0;
            public IReadOnlyQuote Clone() => this;
            public IReadOnlyQuote CloneTo(DateTime dateTime) => this;
        }

        // A snapshot taken before the stored quotes were loaded must not outlive the load that the
        // latest-quote request triggers.
        [Fact]
        public void SnapshotAfterLatestQuoteHoldsTheLoadedQuotes()
        {
            var stored = Enumerable.Range(1, 3)
                .Select(i => new Day { DateTime = new DateTime(2024, 1, i), Close = i, QuoteStatus = QuoteStatus.InDatabase })
                .ToArray();
            var series = new QuoteSeries<Day>(null, TickerKey.FromMessageData(new[] { "42" }), 10,
                (source, key, count) => stored,
                (source, key, count) => new DateRange(stored.First().DateTime, stored.Last().DateTime));

            Assert.Empty(series.GetSnapshot().GetQuotes());
            Assert.Equal(3.0, series.GetLatestQuote().Value.Close);

            Assert.Equal(3, series.GetSnapshot().GetQuotes().Count);
        }
    }
}
