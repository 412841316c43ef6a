/*
 * Read-only realtime quote that can be cloned as it is or to a new date.
 */
using System;
using PortfolioManager.Core.Quote;

public interface IRealtimeQuote : IReadOnlyQuote
{
    RealtimeQuote Clone();
    RealtimeQuote CloneTo(DateTime date);
}
