using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;

/// <summary>
/// Where a ticker's stored data lives and how the persistence service writes a quote snapshot into
/// it: the end-of-day (LTH), realtime (ETH) and tick (RTH) quotes go to the data source's stores;
/// the price, split and dividend files sit in the default quotes folder, named by the ticker key.
/// </summary>
public static class TickerFilePaths
{
    private static string GetQuotesFolder()
    {
        // The same folder the session's DataSource uses when it is given none.
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PortfolioManager", "Quotes");
    }

    /// <summary>
    /// The end-of-day price file, e.g. "EOD42.dat" for ticker 42.
    /// </summary>
    public static string GetStockPriceDataLocation(TickerKey tickerKey)
    {
        return Path.Combine(GetQuotesFolder(), tickerKey.ToTableName() + ".dat");
    }

    public static string GetStockSplitDataLocation(TickerKey tickerKey)
    {
        return Path.Combine(GetQuotesFolder(), "SPLIT" + tickerKey.Oid + ".dat");
    }

    public static string GetDividendLocation(TickerKey tickerKey)
    {
        return Path.Combine(GetQuotesFolder(), "DIV" + tickerKey.Oid + ".dat");
    }

    public static void SaveRTHOHLCVTickDataToDatabase(DataSource dataSource, TickerKey tickerKey, IReadOnlyList<IQuoteSnapshot> quotes)
    {
        SaveNewQuotes(dataSource.GetTickQuotes(tickerKey), quotes);
    }

    public static void SaveETHOHLCVTickDataToDatabase(DataSource dataSource, TickerKey tickerKey, IReadOnlyList<IRealtimeQuote> quotes)
    {
        SaveNewQuotes(dataSource.GetRealtimeQuotes(tickerKey), quotes);
    }

    public static void SaveLTHOHLCVTickDataToDatabase(DataSource dataSource, TickerKey tickerKey, IReadOnlyList<IEndOfDayQuote> quotes)
    {
        SaveNewQuotes(dataSource.GetEndOfDayQuotes(tickerKey), quotes);
    }

    /// <summary>
    /// Empties the ticker's stored quotes of each chosen kind (the ticker manager's reload), so the
    /// next feed run fetches them again.
    /// </summary>
    public static void ClearQuotes(DataSource dataSource, TickerKey tickerKey, IEnumerable<TickerQuotesType> quoteTypes)
    {
        foreach (TickerQuotesType quoteType in quoteTypes.Distinct())
        {
            switch (quoteType)
            {
                case TickerQuotesType.EndOfDay:
                    dataSource.GetEndOfDayQuotes(tickerKey).Clear();
                    break;
                case TickerQuotesType.Realtime:
                    dataSource.GetRealtimeQuotes(tickerKey).Clear();
                    break;
                case TickerQuotesType.Tick:
                    dataSource.GetTickQuotes(tickerKey).Clear();
                    break;
            }
        }
    }

    /// <summary>
    /// Writes only the quotes not stored yet, oldest first, and marks them stored, so a snapshot
    /// written twice adds nothing the second time.
    /// </summary>
    private static void SaveNewQuotes<T>(TimeSeriesStore<T> store, IReadOnlyList<T> quotes) where T : IReadOnlyQuote
    {
        var newQuotes = quotes.Where(quote => quote.QuoteStatus == QuoteStatus.New).OrderBy(quote => quote.DateTime).ToList();
        if (newQuotes.Count == 0)
        {
            return;
        }
        store.AddRange(newQuotes);
        foreach (var quote in newQuotes)
        {
            quote.QuoteStatus = QuoteStatus.InDatabase;
        }
    }
}
