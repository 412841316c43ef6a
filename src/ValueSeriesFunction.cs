/*
 * Exposes a formula function that builds a value time series from a quote series, a value series,
 * a point in time and a precision. CreateEvaluateDelegate closes over the state, so callers of the
 * returned delegate pass only the four arguments listed in ParameterNames. Evaluate rejects a null
 * state, quotes or values and a negative precision, then leaves all computation to
 * TimeSeriesCalculator.BuildRisingSeries.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;
using Resources = PortfolioManager.Resources;

public sealed class ValueSeriesFunction : IFunction {
    public static string Name => "RelevantValues";
    public static string Description => "Defines the time series of the ValueTimeSeries actual values relative to the QuoteTimeSeries quote time series by the specified time";
    public static string[] ParameterNames => new[] { "quotesSource", "valueSource", "time", "precision" };

    public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
        => new Func<QuoteTimeSeries, ValueTimeSeries, DateTime, double, ValueTimeSeries>((QuoteTimeSeries quotesSource, ValueTimeSeries valueSource, DateTime time, double precision) => Evaluate(state, quotesSource, valueSource, time, precision));

    public static ValueTimeSeries Evaluate(IBusinessModelState state, QuoteTimeSeries quotes, ValueTimeSeries values, DateTime time, double precision) {
        if(state == null) {
            throw new ArgumentNullException(nameof(state), PortfolioManager.Resources.Exceptions.ThereAreNoBusinessModel);
        }

        if(quotes == null) {
            throw new ArgumentNullException(nameof(quotes), PortfolioManager.Resources.Exceptions.QuotesSourceNotSet);
        }

        if(values == null) {
            throw new ArgumentNullException(nameof(values), PortfolioManager.Resources.Exceptions.ValuesSourceNotSet);
        }

        // Only negative values throw: zero passes, and so does NaN, because NaN < 0.0 is false.
        if(precision < 0.0) {
            throw new ArgumentOutOfRangeException(nameof(precision), PortfolioManager.Resources.Exceptions.TimeSeriesGenerationPrecisionError);
        }

        // The time is passed on unchecked, so a default DateTime reaches the calculator as it is.
        return TimeSeriesCalculator.BuildRisingSeries(quotes, values, time, precision);
    }
}
