/*
 * Event payload that pairs a ticker key with its end-of-day quotes; the quote array is stored and
 * returned as the same reference the caller passed in.
 */
using System;

using PortfolioManager.Core;

public sealed class TradeGroupQuotesEventArgs : EventArgs
{
    private readonly TickerKey _tickerKey;
    private readonly IEndOfDayQuote[] _endOfDayQuotes;

    public TradeGroupQuotesEventArgs(TickerKey endOfDayQuoteKey, IEndOfDayQuote[] endOfDayQuotes)
    {
        _tickerKey = endOfDayQuoteKey;
        _endOfDayQuotes = endOfDayQuotes;
    }

    public TickerKey GetTickerKey()
    {
        return _tickerKey;
    }

    public IEndOfDayQuote[] EndOfDayQuotes
    {
        get { return _endOfDayQuotes; }
    }
}
