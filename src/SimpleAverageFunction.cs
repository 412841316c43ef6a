/*
 * Exposes a simple moving average of a value time series as a formula function, with name,
 * description, parameter names and a delegate factory. The delegate captures the state and
 * forwards to Evaluate, which checks its arguments and hands the work to the indicator library.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;

public sealed class SimpleAverageFunction : IFunction {
    public static string Name => ResourceStrings.Lookup(-467526550);

    public static string Description => ResourceStrings.Lookup(-467526544);

    /// <summary>
    /// Two names, matching the series and period parameters of the delegate in that order.
    /// </summary>
    public static string[] ParameterNames => new string[] { ResourceStrings.Lookup(-467524840), ResourceStrings.Lookup(-467524705) };

    public static Delegate CreateEvaluateDelegate(IBusinessModelState state) {
        // Binds state now, so the formula engine calls the delegate with just a series and a
        // period.
        return new Func<ValueTimeSeries, int, ValueTimeSeries>((series, period) => Evaluate(state, series, period));
    }

    public static ValueTimeSeries Evaluate(IBusinessModelState state, ValueTimeSeries series, int period) {
        if (state == null) {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467526610), ResourceStrings.Lookup(-467524896));
        }
        if (series == null) {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467526619), ResourceStrings.Lookup(-467524812));
        }
        // The period is passed through unchecked; its allowed range is whatever
        // ComputeSimpleAverage accepts.
        return IndicatorSeries.ComputeSimpleAverage(series, period);
    }
}
