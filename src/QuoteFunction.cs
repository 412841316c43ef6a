/*
 * Exposes a formula function that returns a quote for a security. CreateEvaluateDelegate binds a
 * model state into a two-argument delegate that calls Evaluate. Evaluate checks its arguments,
 * then asks QuoteSeriesLoader for the quote through the model state's notifier.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.Formula.Core;

public sealed class QuoteFunction : IFunction
{
    public static string Name => "NetPrice";

    public static string Description => "Evaluates the net price of the given security per share";

    public static string[] ParameterNames => new[] { "Security", "ModelState" };

    public static Delegate CreateEvaluateDelegate(IBusinessModelState modelState)
    {
        // The model state is captured here, so the caller passes only the ticker key and the quote
        // type.
        return new Func<TickerKey, TickerQuotesType, IReadOnlyQuote>((c1, quotesType) => Evaluate(modelState, c1, quotesType));
    }

    public static IReadOnlyQuote Evaluate(IBusinessModelState modelState, TickerKey tickerKey, TickerQuotesType quoteType)
    {
        if (null == modelState)
        {
            throw new ArgumentNullException(nameof(modelState), ResourceStrings.Lookup(-467524896));
        }

        if (null == tickerKey)
        {
            throw new ArgumentNullException(nameof(tickerKey), ResourceStrings.Lookup(-467524350));
        }

        if (!tickerKey.IsValid)
        {
            throw new Exception(ResourceStrings.Lookup(-467524309));
        }
        IReadOnlyQuote readOnlyQuote;
        if (QuoteSeriesLoader.TryGetQuote(modelState.PortfolioManagerState.GetNotifier(), tickerKey, quoteType, out readOnlyQuote))
        {
            return readOnlyQuote;
        }
        // A missing quote is not an error: the caller gets an empty quote of the requested type.
        return TickerQuoteDates.GetEmptyQuote(quoteType);
    }
}
