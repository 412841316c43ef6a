/*
 * Delegate that takes a data source, ticker key and count and returns a date range.
 */
using PortfolioManager.Core;

public delegate IDateRange TickerUpdateHandler(DataSource source, TickerKey tickerKey, int count);
