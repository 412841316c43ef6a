/*
 * Exposes a formula function that looks up a quote time series from the business model state by
 * source name, ticker name and quotes type. CreateEvaluateDelegate closes over the state, so a
 * caller of the returned delegate passes only the three arguments listed in ParameterNames.
 * Evaluate checks its inputs, asks QuoteSeriesLoader through the portfolio manager's notifier, and
 * returns an empty QuoteTimeSeries when no series is found.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;
using Resources = PortfolioManager.Resources;

public sealed class QuoteSeriesLookupFunction : IFunction {
    public static string Name => "EvaluateQuotes";
    public static string Description => "Get the quotes of the ticker of the ticker type from the period into the QuoteTimeSeries";
    public static string[] ParameterNames => new[] { "sourceName", "tickerName", "quotesType" };

    public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
        => new Func<string, string, TickerQuotesType, QuoteTimeSeries>((string sourceName, string tickerName, TickerQuotesType quotesType) => Evaluate(state, sourceName, tickerName, quotesType));

    public static QuoteTimeSeries Evaluate(IBusinessModelState state, string sourceName, string tickerName, TickerQuotesType quotesType) {
        if(state == null) {
            throw new System.ArgumentNullException(nameof(state), PortfolioManager.Resources.Exceptions.ThereAreNoBusinessModel);
        }

        // Null and empty names throw, but a whitespace-only name passes on to the loader.
        if(string.IsNullOrEmpty(sourceName)) {
            throw new System.ArgumentException(PortfolioManager.Resources.Exceptions.QuotesSourceNameNotSet, nameof(sourceName));
        }

        if(string.IsNullOrEmpty(tickerName)) {
            throw new System.ArgumentException(PortfolioManager.Resources.Exceptions.QuotesOwnerNameNotSet, nameof(tickerName));
        }

        if(QuoteSeriesLoader.TryGetQuoteSeriesBySymbol(state.PortfolioManagerState.GetNotifier(), sourceName, tickerName, quotesType, out var quotesSource)) {
            return quotesSource;
        }

        // A failed lookup yields an empty series instead of null, so it still passes the null
        // check on quotes in ValueSeriesFunction.Evaluate.
        return new QuoteTimeSeries();
    }
}
