/*
 * Describes one price download request for a holding and ticker from a price source. The
 * constructor is private, so queries are built only through the static factories. Create builds a
 * ticker-information query with default dates. The four range factories each fix a different
 * download kind and pass through CreateWithDates to set both dates. After construction only the
 * count can change.
 */
using System;
using PortfolioManager.Core;

public sealed class PriceQuery
{
    private readonly DownloadKind kind;
    private readonly UsageCounter priceSource;
    private readonly DataFeedGroupKey holding;
    private readonly TickerKey ticker;
    private DateTime startDate;
    private DateTime endDate;
    /// <summary>
    /// No factory sets this, so it stays 0 until SetCount is called.
    /// </summary>
    private int count;

    private PriceQuery(DownloadKind kind, DataFeedGroupKey holding, TickerKey ticker, UsageCounter priceSource)
    {
        this.kind = kind;
        this.holding = holding;
        this.ticker = ticker;
        this.priceSource = priceSource;
    }

    /// <summary>
    /// Returns the download kind fixed by whichever factory built the query.
    /// </summary>
    public DownloadKind GetPortfolio()
    {
        return kind;
    }

    public UsageCounter GetPriceSource()
    {
        return priceSource;
    }

    public DataFeedGroupKey GetHolding()
    {
        return holding;
    }

    public TickerKey GetTicker()
    {
        return ticker;
    }

    public DateTime GetStartDate()
    {
        return startDate;
    }

    /// <summary>
    /// Dates are set only by the factories, so a ticker information query keeps default dates.
    /// </summary>
    private void SetStartDate(DateTime value)
    {
        startDate = value;
    }

    public DateTime GetEndDate()
    {
        return endDate;
    }

    private void SetEndDate(DateTime value)
    {
        endDate = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public static PriceQuery Create(DataFeedGroupKey holding, TickerKey ticker, UsageCounter priceSource)
    {
        // Ticker information queries carry no date range.
        return new PriceQuery(DownloadKind.DownloadTickerInfoData, holding, ticker, priceSource);
    }

    /// <summary>
    /// In every range factory the end date comes before the start date; CreateForRange(h, t, s,
    /// end, start) stores start as StartDate and end as EndDate. This one builds a historical
    /// dividend query.
    /// </summary>
    public static PriceQuery CreateForRange(DataFeedGroupKey holding, TickerKey ticker, UsageCounter priceSource, DateTime endDate, DateTime startDate)
    {
        return CreateWithDates(DownloadKind.DownloadHistoricalDividendData, holding, ticker, priceSource, endDate, startDate);
    }

    /// <summary>
    /// Builds an end-of-day data query with the same end-then-start argument order.
    /// </summary>
    public static PriceQuery CreateForSpan(DataFeedGroupKey holding, TickerKey ticker, UsageCounter priceSource, DateTime endDate, DateTime startDate)
    {
        return CreateWithDates(DownloadKind.DownloadEndOfDayData, holding, ticker, priceSource, endDate, startDate);
    }

    /// <summary>
    /// Builds a realtime data query with the same end-then-start argument order.
    /// </summary>
    public static PriceQuery CreateForInterval(DataFeedGroupKey holding, TickerKey ticker, UsageCounter priceSource, DateTime endDate, DateTime startDate)
    {
        return CreateWithDates(DownloadKind.DownloadRealtimeData, holding, ticker, priceSource, endDate, startDate);
    }

    /// <summary>
    /// Builds a tick data query with the same end-then-start argument order.
    /// </summary>
    public static PriceQuery CreateForWindow(DataFeedGroupKey holding, TickerKey ticker, UsageCounter priceSource, DateTime endDate, DateTime startDate)
    {
        return CreateWithDates(DownloadKind.DownloadTickData, holding, ticker, priceSource, endDate, startDate);
    }

    /// <summary>
    /// The dates are stored as given, with no check that start comes before end.
    /// </summary>
    private static PriceQuery CreateWithDates(DownloadKind kind, DataFeedGroupKey holding, TickerKey ticker, UsageCounter priceSource, DateTime endDate, DateTime startDate)
    {
        PriceQuery query = new PriceQuery(kind, holding, ticker, priceSource);
        query.SetStartDate(startDate);
        query.SetEndDate(endDate);
        return query;
    }
}
