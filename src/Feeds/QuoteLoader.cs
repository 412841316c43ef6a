using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;

/// <summary>
/// Loads the newest count stored quotes of a ticker from the session's quote cache.
/// </summary>
public delegate IEnumerable<T> QuoteLoader<T>(DataSource source, TickerKey tickerKey, int count) where T : IReadOnlyQuote;
