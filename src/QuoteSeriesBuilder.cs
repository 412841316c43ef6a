/*
 * Loads one value series per distinct ticker over a date range adjusted once for the quote type,
 * picking a single quote field from each quote series. A ticker with no quote series gets an empty
 * series, so every requested ticker appears in the resulting matrix.
 */
using PortfolioManager.Core;

public sealed class QuoteSeriesBuilder
{
    public static TimeSeriesMatrix BuildValueSeries(DataFeedSession session,
                                                    System.Collections.Generic.IEnumerable<TickerKey> tickerKeys,
                                                    TickerQuotesType tickerQuotesType, PortfolioManager.Core.Quote.QuoteFieldType quoteFieldType,
                                                    DateRange dateRange)
    {
        // Computed once and shared by all tickers.
        DateRange tickerQuotesDateRange =
            TickerQuoteDates.AdjustDateRangeForQuoteType(dateRange, tickerQuotesType);

        System.Collections.Generic.Dictionary<TickerKey, PortfolioManager.TimeSeries.ValueTimeSeries> valueTimeSeries =
            new System.Collections.Generic.Dictionary<TickerKey, PortfolioManager.TimeSeries.ValueTimeSeries>();

        foreach (TickerKey tickerKey in tickerKeys)
        {
            // A repeated ticker is skipped, so the first occurrence's series stands.
            if (!valueTimeSeries.ContainsKey(tickerKey))
            {
                if (
                    QuoteSeriesLoader.TryGetTrimmedQuoteSeries(session, tickerKey, tickerQuotesType,
                                                               tickerQuotesDateRange, out PortfolioManager.TimeSeries.QuoteTimeSeries quoteTimeSeries))
                {
                    PortfolioManager.TimeSeries.ValueTimeSeries timeSeries = QuoteSeriesLoader.SelectFieldSeries(quoteTimeSeries, quoteFieldType);

                    valueTimeSeries.Add(tickerKey, timeSeries);
                }
                else
                {
                    // An empty series keeps the ticker present even when loading fails.
                    valueTimeSeries.Add(tickerKey, new PortfolioManager.TimeSeries.ValueTimeSeries());
                }
            }
        }

        return new TimeSeriesMatrix(valueTimeSeries);
    }
}
