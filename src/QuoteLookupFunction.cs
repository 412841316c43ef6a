/*
 * Formula function that looks up a quote by ticker name, market key and quote type.
 * CreateEvaluateDelegate binds a business model state into a three-argument Func. Evaluate checks
 * its arguments and asks the quote loader through the state's notifier. If no quote is found, it
 * returns an empty quote of the requested type.
 */
using System;
using PortfolioManager.Core.Quote;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Formula.Core;

public sealed class QuoteLookupFunction : IFunction
{
    public static string Name
    {
        get { return ResourceStrings.Lookup(-467524433); }
    }

    public static string Description
    {
        get { return ResourceStrings.Lookup(-467524534); }
    }

    public static string[] ParameterNames
    {
        get { return new string[] { ResourceStrings.Lookup(-467524507), ResourceStrings.Lookup(-467524598), ResourceStrings.Lookup(-467524583) }; }
    }

    public static Delegate CreateEvaluateDelegate(IBusinessModelState businessModelState)
    {
        return new Func<string, string, TickerQuotesType, IReadOnlyQuote>((x, x2, o) => Evaluate(businessModelState, x, x2, o));
    }

    public static IReadOnlyQuote Evaluate(IBusinessModelState businessModelState, string tickerName, string tickerMarketKey, TickerQuotesType quotesType)
    {
        if (businessModelState == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467524576), ResourceStrings.Lookup(-467524896));

        // Null and empty strings both fail here with ArgumentException.
        if (string.IsNullOrEmpty(tickerName))
        {
            throw new ArgumentException(ResourceStrings.Lookup(-467524545), ResourceStrings.Lookup(-467524142));
        }

        if (string.IsNullOrEmpty(tickerMarketKey))
        {
            throw new ArgumentException(ResourceStrings.Lookup(-467524119), ResourceStrings.Lookup(-467524222));
        }

        IReadOnlyQuote q;
        if (QuoteSeriesLoader.TryGetQuoteBySymbol(businessModelState.PortfolioManagerState.GetNotifier(), tickerName, tickerMarketKey, quotesType, out q))
        {
            return q;
        }

        // A missing quote is not an error: the formula gets an empty quote rather than an
        // exception, unlike the market lookup, which throws.
        return TickerQuoteDates.GetEmptyQuote(quotesType);
    }
}
