/*
 * Read-only end-of-day quote with an OI value that can be cloned as it is or to a new date.
 */
using System;
using PortfolioManager.Core.Quote;

public interface IEndOfDayQuote : IReadOnlyQuote
{
    double OI { get; }
    EndOfDayQuote Clone();
    EndOfDayQuote CloneTo(DateTime date);
}
