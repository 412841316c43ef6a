using System.Collections.Generic;

/// <summary>
/// One ticker's dividends as they stood at one version of its dividend cache: the dividends by
/// ex-dividend date and the span the stored rows cover. A later version means the cache changed
/// since, so the persistence service saves a page only when its version is newer than the one
/// it saved last.
/// </summary>
public sealed class DividendHistory
{
    private readonly int version;
    private readonly DateRange inDatabaseRange;
    private readonly IReadOnlyList<IHistoricalDividend> historicalDividends;

    public DividendHistory(int version, DateRange inDatabaseRange, List<IHistoricalDividend> historicalDividends)
    {
        this.version = version;
        // The cache goes on to change its range and dividends, so the page keeps copies.
        this.inDatabaseRange = inDatabaseRange.Clone2();
        this.historicalDividends = historicalDividends.ToArray();
    }

    public int Version => version;

    public DateRange InDatabaseRange => inDatabaseRange;

    public IReadOnlyList<IHistoricalDividend> HistoricalDividends => historicalDividends;
}
