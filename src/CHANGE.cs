using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;
using System;

/// <summary>
/// CHANGE(QUOTE_TIME_SERIES, QUOTE_FIELD_TYPE)
/// Parameters:
/// QUOTE_TIME_SERIES - The time series to act on.
/// QUOTE_FIELD_TYPE - The category in the series to act on.
/// </summary>
public sealed class Change : IFunction
{
    public static string Name => "CHANGE";

    public static string Description => string.Format("Determines the change between the 2 immediate values of the passed in {0} on the given {1} (defaults to Close).",
        TypeNameMap.GetTypeName(typeof(QuoteTimeSeries)),
        TypeNameMap.GetTypeName(typeof(ValueTimeSeries)));

    public static string[] ParameterNames => new string[] { nameof(QuoteTimeSeries), nameof(QuoteFieldType) };

    public static Delegate CreateEvaluateDelegate(IBusinessModelState model)
    {
        return new Func<QuoteTimeSeries, QuoteFieldType, ValueTimeSeries>((s, f) => Evaluate(model, s, f));
    }

    /// <summary>
    /// Returns the change between each two adjacent values of the field chosen by quoteFieldType,
    /// dated by the later value (so one point fewer than the quote series); model is checked here
    /// but not otherwise used.
    /// </summary>
    public static ValueTimeSeries Evaluate(IBusinessModelState model, QuoteTimeSeries quoteTimeSeries, QuoteFieldType quoteFieldType)
    {
        if (model == null)
        {
            throw new ArgumentNullException(nameof(model), "Business Model can not be null");
        }

        if (quoteTimeSeries == null)
        {
            throw new ArgumentNullException(nameof(quoteTimeSeries), "TimeSeries can not be null");
        }

        ValueTimeSeries values = QuoteSeriesLoader.SelectFieldSeries(quoteTimeSeries, quoteFieldType);
        ValueTimeSeries changes = new ValueTimeSeries(Math.Max(0, values.Count - 1));
        for (int i = 1; i < values.Count; i++)
        {
            changes.Add(values[i].DateTime, values[i].Value - values[i - 1].Value);
        }
        return changes;
    }
}
