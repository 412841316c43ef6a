/// <summary>
/// Symbol holding futures information.
/// </summary>
public sealed class FuturesInfoViewModel : SymbolBase
{
    private readonly IFuturesInfo _futuresInfo;
    private readonly VersionedCache<FuturesInfoEntry> _cache;
    private readonly ReaderWriterLockWrapper _lock;

    /// <summary>
    /// Initializes a new instance of the <see cref="FuturesInfoViewModel"/> class.
    /// </summary>
    /// <param name="symbol">The symbol.</param>
    /// <param name="futuresInfo">The futures information.</param>
    public FuturesInfoViewModel(string symbol, IReadOnlyFuturesInfo futuresInfo) : base(symbol)
    {
        // The view model keeps its own copy, so later changes to the caller's object are not seen.
        // Only Update changes it.
        _futuresInfo = futuresInfo.CreateFuturesInfoDataCopy();
        _lock = new ReaderWriterLockWrapper();
        // The cache gets the same lock that Update takes for writing, and it builds entries
        // through CreateEntry.
        _cache = new VersionedCache<FuturesInfoEntry>(_lock, CreateEntry);
    }

    /// <summary>
    /// Gets the current entry.
    /// </summary>
    /// <returns>The current entry.</returns>
    public FuturesInfoEntry GetCurrentItem()
    {
        return _cache.GetOrCreate();
    }

    /// <summary>
    /// Resolves the data source information.
    /// </summary>
    /// <returns>The current entry.</returns>
    public override DataSourceInfo Resolve()
    {
        return GetCurrentItem();
    }

    /// <summary>
    /// Updates the futures information with the given version.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <param name="summary">The summary.</param>
    public override void Update(int version, ITickerSummary summary)
    {
        // The cast throws InvalidCastException if the summary does not implement IReadOnlyFuturesInfo.
        Update(version, (IReadOnlyFuturesInfo)summary);
    }

    /// <summary>
    /// Updates the futures information with the given version.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <param name="futuresInfo">The futures information.</param>
    public void Update(int version, IReadOnlyFuturesInfo futuresInfo)
    {
        // The data and the version change under one write lock, so new data is never paired with
        // the old version.
        using (_lock.AcquireWriteLock())
        {
            _futuresInfo.Update(futuresInfo);
            // The version is set explicitly here. The overload without a version only advances the
            // current one.
            _cache.SetVersion(version);
        }
    }

    /// <summary>
    /// Updates the futures information.
    /// </summary>
    /// <param name="summary">The summary.</param>
    public override void Update(ITickerSummary summary)
    {
        Update((IReadOnlyFuturesInfo)summary);
    }

    /// <summary>
    /// Updates the futures information.
    /// </summary>
    /// <param name="futuresInfo">The futures information.</param>
    public void Update(IReadOnlyFuturesInfo futuresInfo)
    {
        using (_lock.AcquireWriteLock())
        {
            _futuresInfo.Update(futuresInfo);
            _cache.AdvanceVersion();
        }
    }

    private FuturesInfoEntry CreateEntry(int version)
    {
        // The entry is built from the shared copy as it stands, tagged with the cache version that
        // asked for it.
        return new FuturesInfoEntry(version, Symbol, _futuresInfo);
    }
}
