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
    /// The trade takes its ticker's latest quote of the given kind; false when the feed has none,
    /// or only one older than the trade's buy time, and the trade keeps its price.
    /// </summary>
    public static bool TryUpdateTickerQuote(DataFeedSession dataFeed, TradeBase trade, TickerQuotesType quotesType)
    {
        if (QuoteSeriesLoader.TryGetQuote(dataFeed, trade.Ticker.TickerKey, quotesType, out var quote) && quote.DateTime >= trade.BuyDateTime)
        {
            trade.TickerPrice = DecimalConverter.ToNullableDecimal(quote.Close);
            trade.TickerPriceDateTime = quote.DateTime;
            return true;
        }

        return false;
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
