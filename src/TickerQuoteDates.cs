using System;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;

public sealed class TickerQuoteDates
{
    /// <summary>
    ///     Truncates the date to the granularity of the quote type given.
    /// </summary>
    public static DateTime AdjustDateForQuoteType(DateTime date, TickerQuotesType quotesType)
    {
        // Each quote type keeps only the precision its quotes are stored at, so the same instant
        // maps to the same quote key.
        switch (quotesType)
        {
            case TickerQuotesType.EndOfDay:
                // EndOfDay drops the time of day, for example 14:35:20 becomes 00:00:00 on the
                // same date.
                return DateTimeExtensions.TruncateToInterval(date, TimeSpan.TicksPerDay);

            case TickerQuotesType.Realtime:
                // Realtime drops sub-second ticks, for example 10:15:42.730 becomes 10:15:42.
                return DateTimeExtensions.TruncateToInterval(date, TimeSpan.TicksPerSecond);

            case TickerQuotesType.Tick:
                // Tick quotes keep full precision, so the date is returned unchanged.
                return date;

            default:
                // Enum values outside the three handled cases throw rather than passing an
                // unadjusted date through.
                throw new InvalidEnumException(quotesType, ResourceStrings.Lookup(-467480716));
        }
    }

    /// <summary>
    ///     Truncates both ends of the date range to the granularity of the quote type given.
    /// </summary>
    public static DateRange AdjustDateRangeForQuoteType(DateRange range, TickerQuotesType quotesType)
    {
        // A missing end stays null, so an open-ended range stays open. Each end that is present is
        // adjusted with the same rule.
        var start = range.Start.HasValue ? AdjustDateForQuoteType(range.Start.Value, quotesType) : (DateTime?)null;
        var end = range.End.HasValue ? AdjustDateForQuoteType(range.End.Value, quotesType) : (DateTime?)null;

        return new DateRange(start, end);
    }

    /// <summary>
    ///     Returns the empty quote for the quote type given.
    /// </summary>
    public static IReadOnlyQuote GetEmptyQuote(TickerQuotesType quotesType)
    {
        // Every defined quote type maps to its own empty quote, and unknown values throw as in
        // AdjustDateForQuoteType.
        switch (quotesType)
        {
            case TickerQuotesType.EndOfDay:
                return EndOfDayQuote.Empty;

            case TickerQuotesType.Realtime:
                return RealtimeQuote.Empty;

            case TickerQuotesType.Tick:
                return TickQuote.Empty;

            default:
                throw new InvalidEnumException(quotesType, ResourceStrings.Lookup(-467480808));
        }
    }
}
