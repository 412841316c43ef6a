using PortfolioManager.TimeSeries;
using System;

public static class TimeSeriesMath {
    public delegate void ZipAction<T0, T1>(int index, DataPoint<T0> first, DataPoint<T1> second);

    /// <summary>
    /// Walks both series in step, assuming each is sorted by ascending date; only dates present in
    /// both reach the action. Example: dates 1,2,4 and 2,3,4 give pairs at 2 and 4 with result
    /// indices 0 and 1.
    /// </summary>
    public static void ZipByDate<ValueT1, ValueT2>(ITimeSeries<ValueT1> first, ITimeSeries<ValueT2> second, ZipAction<ValueT1, ValueT2> action) {
        var firstIndex = 0;
        var secondIndex = 0;
        var resultIndex = 0;

        while (firstIndex < first.Count && secondIndex < second.Count) {
            DataPoint<ValueT1> firstPoint = first[firstIndex];
            DataPoint<ValueT2> secondPoint = second[secondIndex];

            if (firstPoint.DateTime == secondPoint.DateTime) {
                action(resultIndex, firstPoint, secondPoint);
                ++firstIndex;
                ++secondIndex;
                ++resultIndex;
            } else if (firstPoint.DateTime > secondPoint.DateTime) {
                ++secondIndex;
            } else {
                ++firstIndex;
            }
        }
    }

    /// <summary>
    /// Population deviation, dividing by count rather than count minus one. Zero count gives NaN;
    /// indices beyond the series throw.
    /// </summary>
    public static double StandardDeviation(ValueTimeSeries series, int start, int count) {
        var mean = Mean(series, start, count);
        var sum = 0.0D;

        for (var i = start; i < (start + count); ++i) {
            sum += Math.Pow(series[i].Value - mean, 2.0D);
        }
        return Math.Sqrt(sum / count);
    }

    public static double Mean(ValueTimeSeries series, int start, int count) => Sum(series, start, count) / count;

    public static double Sum(ValueTimeSeries series, int start, int count) {
        var total = 0.0D;

        for (var i = start; i < (start + count); ++i) {
            var previous = total;
            var point = series[i];

            total = previous + point.Value;
        }
        return total;
    }
}
