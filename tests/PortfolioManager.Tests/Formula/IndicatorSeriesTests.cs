using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core.Quote;
using PortfolioManager.TimeSeries;
using Xunit;

namespace PortfolioManager.Tests.Formula
{
    /// <summary>
    /// The indicators behind the formula language's series functions (SimpleAverage, TrueRange,
    /// AverageTrueRange) and the CHANGE function.
    /// </summary>
    public class IndicatorSeriesTests
    {
        // EndOfDayQuote is a WPF-bindable object, so the test's quotes are plain day records.
        private sealed class Day : IReadOnlyQuote
        {
            public QuoteStatus QuoteStatus { get; set; }
            public DateTime DateTime { get; init; }
            public double Close { get; init; }
            public double Open => Close;
            public double High { get; init; }
            public double Low { get; init; }
            public double Volume => 0;
            public double Aux1 => 0;
            public double Aux2 => 0;
            public IReadOnlyQuote Clone() => this;
            public IReadOnlyQuote CloneTo(DateTime dateTime) => this;
        }

        private static QuoteTimeSeries Quotes(params (double High, double Low, double Close)[] days)
        {
            var quotes = new QuoteTimeSeries();
            for (int i = 0; i < days.Length; i++)
            {
                var date = new DateTime(2024, 1, 1).AddDays(i);
                quotes.Add(date, new Day { DateTime = date, High = days[i].High, Low = days[i].Low, Close = days[i].Close });
            }
            return quotes;
        }

        [Fact]
        public void AverageTrueRangeStartsWithTheMeanAndThenSmooths()
        {
            // True ranges: 2 (first day: high - low), 4 (high - previous close), 3 (previous close - low), 1.
            var quotes = Quotes((11, 9, 10), (14, 12, 13), (12, 10, 11), (11.5, 10.5, 11));

            ValueTimeSeries averages = IndicatorSeries.ComputeAverageTrueRange(quotes, 2);

            Assert.Equal(3, averages.Count);
            Assert.Equal(new DateTime(2024, 1, 2), averages[0].DateTime);
            Assert.Equal(3.0, averages[0].Value, 10);
            Assert.Equal(3.0, averages[1].Value, 10);
            Assert.Equal(2.0, averages[2].Value, 10);
        }

        // CHANGE only checks that it has a model state.
        private sealed class NoState : IBusinessModelState
        {
            public UserSession PortfolioManagerState => null;
            public UserDataHolder Session => null;
            public EntityCache BusinessModelCache => null;
            public ICurrencyConverter CurrencyConverter => null;
            public IQuoteTypeProvider Options => null;
            public PortfolioFilter TradeFilterList => null;
            public DateRange DataRange => null;
        }

        [Fact]
        public void ChangeGivesTheDifferenceOfAdjacentCloses()
        {
            var quotes = Quotes((11, 9, 10), (14, 12, 13), (12, 10, 11));

            ValueTimeSeries changes = Change.Evaluate(new NoState(), quotes, QuoteFieldType.Close);

            Assert.Equal(2, changes.Count);
            Assert.Equal(new DateTime(2024, 1, 2), changes[0].DateTime);
            Assert.Equal(3.0, changes[0].Value, 10);
            Assert.Equal(-2.0, changes[1].Value, 10);
        }

        [Fact]
        public void MovingAverageNeedsAFullPeriodAndAPositivePeriod()
        {
            var series = new ValueTimeSeries();
            series.Add(new DateTime(2024, 1, 1), 1);
            series.Add(new DateTime(2024, 1, 2), 2);
            series.Add(new DateTime(2024, 1, 3), 6);

            ValueTimeSeries averages = IndicatorSeries.ComputeSimpleAverage(series, 3);

            Assert.Single(averages);
            Assert.Equal(3.0, averages[0].Value, 10);
            Assert.Throws<ArgumentOutOfRangeException>(() => IndicatorSeries.ComputeSimpleAverage(series, 0));
        }
    }
}
