/*
 * Immutable holder that pairs a version number and a date range with a read-only list of quotes;
 * the constructor sets all three once and the accessors hand them back unchanged.
 */
using System.Collections.Generic;
using PortfolioManager.Core.Quote;

/// <summary>
/// A collection of IReadOnlyQuotes and the version of the list
/// </summary>
public sealed class AsyncLoader<T>
    where T : IReadOnlyQuote
{
    private readonly int version;
    private readonly IDateRange dataValue;
    private readonly IReadOnlyList<T> readOnlyQuotes;

    /// <summary>
    /// Stores the list reference exactly as given, without making its own copy.
    /// </summary>
    public AsyncLoader(int version, IDateRange dataValue, IReadOnlyList<T> readOnlyQuotes)
    {
        this.version = version;
        this.dataValue = dataValue;
        this.readOnlyQuotes = readOnlyQuotes;
    }

    public int Version => version;

    public IDateRange GetSource()
    {
        return dataValue;
    }

    public IReadOnlyList<T> GetQuotes()
    {
        return readOnlyQuotes;
    }
}
