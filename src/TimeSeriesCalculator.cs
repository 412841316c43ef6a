using System;

using PortfolioManager.Core.Quote;
using PortfolioManager.TimeSeries;

/// <summary>
/// Chart model series utils.
/// </summary>
public static class TimeSeriesCalculator
{
    /// <summary>
    /// Gets the delta quote time series to long position.
    /// </summary>
    /// <param name="quoteTimeSeries">The Quote time series.</param>
    /// <param name="deltaTimeSeries">The delta time series.</param>
    /// <returns>The delta quote.</returns>
    public static ValueTimeSeries BuildTrailingStopSeries(ITimeSeries<IReadOnlyQuote> quoteTimeSeries, ValueTimeSeries deltaTimeSeries)
    {
        // Trailing stop that flips side: it follows below the close while price stays above it,
        // and above the close while price stays below it. Only dates present in both series are
        // zipped.
        var resultantTimeSeries = new ValueTimeSeries();

        DataPoint<IReadOnlyQuote> prevQuote = default(DataPoint<IReadOnlyQuote>);

        DataPoint<double> prevValue = default(DataPoint<double>);

        TimeSeriesMath.ZipByDate<IReadOnlyQuote, double>(
            quoteTimeSeries,
            deltaTimeSeries,
            (index, quote, value) =>
            {
                DataPoint<double> result;

                // The first matched point takes the delta value as the stop itself, not close
                // minus delta.
                if (index == 0)
                {
                    result = value;
                }
                else
                {
                    var close = quote.Value.Close;

                    var prevClose = prevQuote.Value.Close;

                    var delta = value.Value;

                    var prevResult = prevValue.Value;

                    // Both closes above the stop, so the long stop only ratchets up. Example: stop
                    // 95, close 102, delta 5 gives max(95, 97) = 97.
                    if (close > prevResult && prevClose > prevResult)
                    {
                        result = new DataPoint<double>(quote.DateTime, Math.Max(prevResult, close - delta));
                    }
                    else
                    {
                        // Both closes below the stop, so the short stop only ratchets down.
                        // Example: stop 105, close 98, delta 5 gives min(105, 103) = 103.
                        if (close < prevResult && prevClose < prevResult)
                        {
                            result = new DataPoint<double>(quote.DateTime, Math.Min(prevResult, close + delta));

                        }
                        else if (close > prevResult)
                        {
                            result = new DataPoint<double>(quote.DateTime, close - delta);
                        }
                        else
                        {
                            result = new DataPoint<double>(quote.DateTime, close + delta);
                        }
                    }
                }

                resultantTimeSeries.Add(result);

                // The previous quote and result carry over only across matched dates.
                prevQuote = quote;

                prevValue = result;
            });

        return resultantTimeSeries;
    }

    /// <summary>
    /// Gets the delta quote time series to long position time series, starting at an entry price.
    /// </summary>
    /// <param name="quoteTimeSeries">The quote time series.</param>
    /// <param name="deltaTimeSeries">The delta time series.</param>
    /// <param name="startDateTime">From what date to consider the result.</param>
    /// <param name="entryPrice">Entry price to start using in the calculations, the same as the value.</param>
    /// <returns>The value time series.</returns>
    public static ValueTimeSeries BuildRisingSeries(ITimeSeries<IReadOnlyQuote> quoteTimeSeries, ValueTimeSeries deltaTimeSeries, DateTime startDateTime, double entryPrice)
    {
        var resultantTimeSeries = new ValueTimeSeries();

        var firstValue = true;

        DataPoint<IReadOnlyQuote> prevQuote = default(DataPoint<IReadOnlyQuote>);

        DataPoint<double> prevValue = default(DataPoint<double>);

        TimeSeriesMath.ZipByDate<IReadOnlyQuote, double>(
            quoteTimeSeries,
            deltaTimeSeries,
            (index, quote, value) =>
            {
                if (quote.DateTime >= startDateTime)
                {
                    DataPoint<double> result;

                    if (firstValue)
                    {
                        result = new DataPoint<double>(quote.DateTime, entryPrice);

                        firstValue = false;
                    }
                    else
                    {
                        var close = quote.Value.Close;

                        var delta = value.Value;

                        var value1 = close - delta;

                        var value2 = prevValue.Value;

                        // The stop moves only when close minus delta rises above it. Example: stop
                        // 100, close 108, delta 5 gives 103; close 104 would keep 100.
                        if (value1 > value2)
                        {
                            result = new DataPoint<double>(quote.DateTime, Math.Max(value2, value1));
                        }
                        else
                        {
                            result = new DataPoint<double>(quote.DateTime, value2);
                        }
                    }

                    resultantTimeSeries.Add(result);
                    prevQuote = quote;
                    prevValue = result;
                }
            });

        return resultantTimeSeries;
    }

    /// <summary>
    /// Gets the delta quote time series to short position time series.
    /// </summary>
    /// <param name="quoteTimeSeries">The quote time series.</param>
    /// <param name="deltaTimeSeries">The delta time series.</param>
    /// <param name="startDateTime">From what date to consider the result.</param>
    /// <param name="entryPrice">Entry price to start using in the calculations, the same as the value.</param>
    /// <returns>The value time series.</returns>
    public static ValueTimeSeries BuildFallingSeries(ITimeSeries<IReadOnlyQuote> quoteTimeSeries, ValueTimeSeries deltaTimeSeries, DateTime startDateTime, double entryPrice)
    {
        var resultantTimeSeries = new ValueTimeSeries();

        var firstValue = true;

        DataPoint<IReadOnlyQuote> prevQuote = default(DataPoint<IReadOnlyQuote>);

        DataPoint<double> prevValue = default(DataPoint<double>);

        TimeSeriesMath.ZipByDate<IReadOnlyQuote, double>(
            quoteTimeSeries,
            deltaTimeSeries,
            (index, quote, value) =>
            {
                if (quote.DateTime >= startDateTime)
                {
                    DataPoint<double> result;

                    if (firstValue)
                    {
                        result = new DataPoint<double>(quote.DateTime, entryPrice);

                        firstValue = false;
                    }
                    else
                    {
                        var close = quote.Value.Close;

                        var delta = value.Value;

                        var prevResult = prevValue.Value;

                        var value1 = close + delta;

                        var value2 = prevResult;

                        // The stop moves only when close plus delta falls below it. Example: stop
                        // 100, close 92, delta 5 gives 97; close 96 would keep 100.
                        if (value1 < value2)
                        {
                            result = new DataPoint<double>(quote.DateTime, Math.Min(value2, value1));
                        }
                        else
                        {
                            result = new DataPoint<double>(quote.DateTime, value2);
                        }
                    }

                    resultantTimeSeries.Add(result);
                    prevQuote = quote;
                    prevValue = result;
                }
            });

        return resultantTimeSeries;
    }
}
