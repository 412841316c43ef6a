/*
 * Exposes a one-argument formula function that null-checks the business-model state and the quote
 * series, then returns IndicatorSeries.ComputeTrueRange over the quotes. CreateEvaluateDelegate
 * binds the state into a closure, so the delegate takes only the quote series.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.TimeSeries;

public sealed class QuoteSeriesFunction : PortfolioManager.Formula.Core.IFunction
{
    public static string Name
    {
        get { return ResourceStrings.Lookup(-467529103); }
    }

    public static string Description
    {
        get { return ResourceStrings.Lookup(-467529215); }
    }

    public static string[] ParameterNames
    {
        // The single parameter name uses the same lookup key as the first parameter of
        // CombineSeriesFunction.
        get { return new string[] { ResourceStrings.Lookup(-467522268) }; }
    }

    public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
    {
        return new Func<QuoteTimeSeries, ValueTimeSeries>(quotes => Evaluate(state, quotes));
    }

    public static ValueTimeSeries Evaluate(IBusinessModelState state, QuoteTimeSeries quotes)
    {
        if (state == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467528844), ResourceStrings.Lookup(-467524896));
        }
        if (quotes == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467528957), ResourceStrings.Lookup(-467524963));
        }
        // The state is checked above but is not passed to the computation.
        return IndicatorSeries.ComputeTrueRange(quotes);
    }
}
