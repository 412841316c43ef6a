/*
 * Exposes a two-argument formula function that null-checks a business-model state, a quote series
 * and a value series, then returns TimeSeriesCalculator.BuildTrailingStopSeries for the two
 * series. CreateEvaluateDelegate captures the state in a closure, so callers of the delegate
 * supply only the series.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.TimeSeries;

public sealed class CombineSeriesFunction : PortfolioManager.Formula.Core.IFunction
{
    public static string Name
    {
        get { return ResourceStrings.Lookup(-467522536); }
    }

    public static string Description
    {
        get { return ResourceStrings.Lookup(-467522504); }
    }

    public static string[] ParameterNames
    {
        get { return new string[] { ResourceStrings.Lookup(-467522268), ResourceStrings.Lookup(-467524914) }; }
    }

    public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
    {
        // The delegate takes quotes first and values second, the same order Evaluate passes them
        // on.
        return new Func<QuoteTimeSeries, ValueTimeSeries, ValueTimeSeries>((quotes, values) => Evaluate(state, quotes, values));
    }

    public static ValueTimeSeries Evaluate(IBusinessModelState state, QuoteTimeSeries quotes, ValueTimeSeries values)
    {
        if (state == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467524907), ResourceStrings.Lookup(-467524896));
        }
        if (quotes == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467524986), ResourceStrings.Lookup(-467524963));
        }
        if (values == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467524932), ResourceStrings.Lookup(-467525045));
        }
        // The checks above run first, so a null argument raises ArgumentNullException before any
        // calculation starts.
        return TimeSeriesCalculator.BuildTrailingStopSeries(quotes, values);
    }
}
