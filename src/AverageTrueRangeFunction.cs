/*
 * Exposes an indicator to the formula engine, with its name, description and parameter names
 * looked up from the resource table. CreateEvaluateDelegate binds the model state into a delegate
 * that takes quotes and a period. Evaluate checks its arguments and hands the series to
 * IndicatorSeries.ComputeAverageTrueRange.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;

public sealed class AverageTrueRangeFunction : IFunction
{
    public static string Name => ResourceStrings.Lookup(-467525009);

    public static string Description => ResourceStrings.Lookup(-467525002);

    public static string[] ParameterNames => new[] { ResourceStrings.Lookup(-467522268), ResourceStrings.Lookup(-467524705) };

    /// <summary>
    /// The delegate captures state, so each call through it repeats the same null check on that
    /// state.
    /// </summary>
    public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
    {
        return new Func<QuoteTimeSeries, int, ValueTimeSeries>((quotes, period) => Evaluate(state, quotes, period));
    }

    public static ValueTimeSeries Evaluate(IBusinessModelState state, QuoteTimeSeries quotes, int period)
    {
        if (state == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467524696), ResourceStrings.Lookup(-467524896));

        if (quotes == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467524697), ResourceStrings.Lookup(-467524963));

        return IndicatorSeries.ComputeAverageTrueRange(quotes, period);
    }
}
