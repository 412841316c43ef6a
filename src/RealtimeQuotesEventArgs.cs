/*
 * Event data pairing one ticker key with its realtime quotes; both are set in the constructor and
 * only read afterwards.
 */
using System;
using PortfolioManager.Core;

public sealed class RealtimeQuotesEventArgs : EventArgs
{
	private readonly TickerKey tickerKey;
	private readonly IRealtimeQuote[] quotes;

	public RealtimeQuotesEventArgs(TickerKey tickerKey, IRealtimeQuote[] quotes)
	{
		this.tickerKey = tickerKey;
		// The array reference is stored as passed, so the caller and handlers share the same
		// array.
		this.quotes = quotes;
	}

	public TickerKey GetTickerKey()
	{
		return tickerKey;
	}

	public IRealtimeQuote[] RealtimeQuotes
	{
		get
		{
			return quotes;
		}
	}
}
