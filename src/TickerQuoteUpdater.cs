using System.Collections.Generic;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;

/// <summary>
/// Re-prices loaded trades from the data feed, by the ticker the trades are grouped under.
/// </summary>
public static class TickerQuoteUpdater
{
    /// <summary>
    /// A message for one ticker: its trades take the ticker's latest quote of the given kind, and
    /// the ticker itself is refreshed from the feed. Trades of other tickers are left alone.
    /// </summary>
    public static void UpdateListQuotesForKey(DataFeedSession dataFeed, IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> tradesByTicker,
        TickerQuotesType quotesType, TickerKey tickerKey)
    {
        if (tradesByTicker.TryGetValue(tickerKey, out IReadOnlyCollection<TradeBase> trades))
        {
            foreach (TradeBase trade in trades)
            {
                QuoteSeriesLoader.UpdateTradePriceAndTicker(dataFeed, trade, quotesType);
            }
        }
    }

    /// <summary>
    /// Every trade takes the latest quote of the given kind, e.g. after the quote type changed.
    /// </summary>
    public static void UpdateAllListQuotes(DataFeedSession dataFeed, IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> tradesByTicker,
        TickerQuotesType quotesType)
    {
        foreach (IReadOnlyCollection<TradeBase> trades in tradesByTicker.Values)
        {
            foreach (TradeBase trade in trades)
            {
                QuoteSeriesLoader.UpdateTradePrice(dataFeed, trade, quotesType);
            }
        }
    }
}
