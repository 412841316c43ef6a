using System;
using PortfolioManager.TimeSeries;

/// <summary>
/// The technical indicators the formula language's series functions compute: each returns a new
/// series with one point per input point from the first point that has a full window (the
/// series' own dates), and leaves the input unchanged.
/// </summary>
public static class IndicatorSeries
{
    /// <summary>
    /// The simple moving average: the mean of the last <paramref name="period"/> values.
    /// </summary>
    public static ValueTimeSeries ComputeSimpleAverage(ValueTimeSeries series, int period)
    {
        CheckPeriod(period);
        ValueTimeSeries result = new ValueTimeSeries(Math.Max(0, series.Count - period + 1));
        for (int i = period - 1; i < series.Count; i++)
        {
            double sum = 0;
            for (int j = i - period + 1; j <= i; j++)
            {
                sum += series[j].Value;
            }
            result.Add(series[i].DateTime, sum / period);
        }
        return result;
    }

    /// <summary>
    /// The rolling spread: the highest minus the lowest of the last <paramref name="window"/>
    /// values.
    /// </summary>
    public static ValueTimeSeries ComputeRollingSpread(ValueTimeSeries series, int window)
    {
        CheckPeriod(window);
        ValueTimeSeries result = new ValueTimeSeries(Math.Max(0, series.Count - window + 1));
        for (int i = window - 1; i < series.Count; i++)
        {
            double highest = double.MinValue;
            double lowest = double.MaxValue;
            for (int j = i - window + 1; j <= i; j++)
            {
                highest = Math.Max(highest, series[j].Value);
                lowest = Math.Min(lowest, series[j].Value);
            }
            result.Add(series[i].DateTime, highest - lowest);
        }
        return result;
    }

    /// <summary>
    /// The true range of each quote: the largest of high - low, |high - previous close| and
    /// |low - previous close|; the first quote, with no previous close, gives high - low.
    /// </summary>
    public static ValueTimeSeries ComputeTrueRange(QuoteTimeSeries quotes)
    {
        ValueTimeSeries result = new ValueTimeSeries(quotes.Count);
        for (int i = 0; i < quotes.Count; i++)
        {
            result.Add(quotes[i].DateTime, TrueRange(quotes, i));
        }
        return result;
    }

    /// <summary>
    /// Wilder's average true range: the mean true range of the first <paramref name="period"/>
    /// quotes, then each next value is (previous * (period - 1) + true range) / period.
    /// </summary>
    public static ValueTimeSeries ComputeAverageTrueRange(QuoteTimeSeries quotes, int period)
    {
        CheckPeriod(period);
        ValueTimeSeries result = new ValueTimeSeries(Math.Max(0, quotes.Count - period + 1));
        if (quotes.Count < period)
        {
            return result;
        }

        double sum = 0;
        for (int i = 0; i < period; i++)
        {
            sum += TrueRange(quotes, i);
        }
        double average = sum / period;
        result.Add(quotes[period - 1].DateTime, average);
        for (int i = period; i < quotes.Count; i++)
        {
            average = (average * (period - 1) + TrueRange(quotes, i)) / period;
            result.Add(quotes[i].DateTime, average);
        }
        return result;
    }

    private static double TrueRange(QuoteTimeSeries quotes, int index)
    {
        var quote = quotes[index].Value;
        double range = quote.High - quote.Low;
        if (index == 0)
        {
            return range;
        }
        double previousClose = quotes[index - 1].Value.Close;
        return Math.Max(range, Math.Max(Math.Abs(quote.High - previousClose), Math.Abs(quote.Low - previousClose)));
    }

    private static void CheckPeriod(int period)
    {
        if (period < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(period), period, "The period must be at least 1.");
        }
    }
}
