/*
 * Keeps an in-memory, date-sorted set of historical dividends for one stock ticker object and
 * tracks two date ranges: the span of the ticker's database records and the span of the cached
 * entries. Entries come from callers adding dividends, or from a one-time load of the ticker
 * object's records. GetLatestDividend starts that load when the cache lags the database, and
 * Reload can start it directly. Every public method takes the shared reader/writer lock, and the
 * same lock object is handed to the versioned page cache, whose pages are built from a snapshot of
 * the entries. Adding or saving advances the page version, while reloading or clearing database
 * entries drops the cached pages.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class HistoricalDividendCache
{
    /// <summary>
    /// Passed to _Bars as well, so the page cache and this class work through one lock object.
    /// </summary>
    private readonly ReaderWriterLockWrapper _ReaderWriterLockWrapper;
    private readonly StockTickerObject _StockTickerObject;
    /// <summary>
    /// Span of dividend dates taken to be in the database, widened by the cached span and by each
    /// added dividend; when this range is not valid, IsEmpty reports the cache as empty.
    /// </summary>
    private DateRange _InDatabaseRange;
    /// <summary>
    /// Runs from the earliest to the latest key in _HistoricalDividendObjects, or is a default
    /// range when there are no entries.
    /// </summary>
    private DateRange _InGridRange;
    /// <summary>
    /// Keyed by ex-dividend date, so at most one dividend is kept per date and the last value is
    /// the latest one.
    /// </summary>
    private readonly SortedDictionary<DateTime,IHistoricalDividend> _HistoricalDividendObjects;
    /// <summary>
    /// True once the ticker object's records have been loaded; ReadFromStockTickerObject loads only
    /// while it is false, and ClearDatabaseDividends resets it.
    /// </summary>
    private bool _InitializedReadHalf;
    private readonly VersionedCache<DividendHistory> _Bars;
    
    public HistoricalDividendCache(StockTickerObject stockTickerObject)
    {
        _ReaderWriterLockWrapper = new ReaderWriterLockWrapper();
        _StockTickerObject = stockTickerObject;
        _InitializedReadHalf = false;
        _HistoricalDividendObjects = new SortedDictionary<DateTime,IHistoricalDividend>();
        _InGridRange = new DateRange();
        _InDatabaseRange = new DateRange();
        _Bars = new VersionedCache<DividendHistory>(_ReaderWriterLockWrapper,CreateBars);
        
        // Only the database range is set up here; no entries are loaded until a read needs them.
        UpdateInDatabaseRange();
    }

    public DividendHistory CurrentPage()
    {
        return _Bars.GetOrCreate();
    }

    public SourcePair GetRanges()
    {
        using (_ReaderWriterLockWrapper.AcquireReadLock())
        {
            // Database range first, cached range second.
            return new SourcePair(_InDatabaseRange.Clone2(), _InGridRange.Clone2());
        }
    }

    public bool IsEmpty()
    {
        using (_ReaderWriterLockWrapper.AcquireReadLock())
        {
            return IsEmptyInternal();
        }
    }

    public Optional<IHistoricalDividend> GetLatestDividend()
    {
        using (_ReaderWriterLockWrapper.AcquireUpgradeableReadLock())
        {
            if (IsEmptyInternal() == false)
            {
                // The load runs when no valid cached range exists; otherwise it runs only when the
                // cached range ends before the database range. Equal ends, or a missing end on
                // either side, skip it.
                bool doRead = true;
                
                if (_InGridRange.IsValid(false) == true)
                {
                    DateTime? inGridEnd = _InGridRange.End;
                    DateTime? inDatabaseEnd = _InDatabaseRange.End;

                    doRead = inGridEnd.HasValue && inDatabaseEnd.HasValue && inGridEnd.Value < inDatabaseEnd.Value;
                }

                if (doRead == true)
                {
                    using (_ReaderWriterLockWrapper.AcquireWriteLock())
                    {
                        // This is a no-op if the records were already loaded, so repeated calls do
                        // not add them again.
                        ReadFromStockTickerObject();
                    }
                }
                
                // The sorted dictionary's last value has the greatest ex-dividend date.
                return OptionFactory.Some(_HistoricalDividendObjects.Values.Last());
            }

            return OptionFactory.GetSharedInstance();
        }
    }

    /// <summary>
    /// Starts a new page version, so the persistence service writes the whole page again on its
    /// next save.
    /// </summary>
    public void Save()
    {
        using (_ReaderWriterLockWrapper.AcquireWriteLock())
        {
            AdvanceBarsVersion();
        }
    }

    public void Reload()
    {
        using (_ReaderWriterLockWrapper.AcquireWriteLock())
        {
            // Loads only if the records are not loaded yet (see _InitializedReadHalf), then drops
            // the cached pages.
            ReadFromStockTickerObject();
            ClearBars();
        }
    }

    public void AddDividend(IHistoricalDividend dividend)
    {
        using (_ReaderWriterLockWrapper.AcquireWriteLock())
        {
            // Replaces any entry already stored under the same ex-dividend date and widens both
            // ranges to include that date.
            AddNewValue(dividend);
            AdvanceBarsVersion();
        }
    }

    public void AddDividends(IEnumerable<IHistoricalDividend> dividends)
    {
        // An empty sequence returns without taking the lock or advancing the page version.
        if (dividends.Any() == false)
        {
            return;
        }

        using (_ReaderWriterLockWrapper.AcquireWriteLock())
        {
            AddNewValues(dividends);
            AdvanceBarsVersion();
        }
    }

    public void ClearDatabaseDividends()
    {
        using (_ReaderWriterLockWrapper.AcquireWriteLock())
        {
            // Entries need removing only if the database records were loaded; otherwise only the
            // database range is refreshed.
            if (_InitializedReadHalf == true)
            {
                // The loop walks the list from ToBufferedList rather than the dictionary's own
                // Values, because that collection cannot be changed while it is being enumerated.
                foreach (IHistoricalDividend dividend in EnumerableExtensions.ToBufferedList(_HistoricalDividendObjects.Values))
                {
                    if (dividend.HistoricalDividendStatus == HistoricalDividendStatus.InDatabase)
                    {
                        _HistoricalDividendObjects.Remove(dividend.ExDividendDate);
                    }
                }

                // Entries with other statuses stay, so the cached range is recomputed from them.
                UpdateInGridRange();
                ClearBars();
                // Resetting the flag lets the next read load the database records again.
                _InitializedReadHalf = false;
            }
            
            // Runs even when nothing was loaded, picking up the ticker object's current oldest and
            // latest records.
            UpdateInDatabaseRange();
        }
    }

    private void UpdateInDatabaseRange()
    {
        DateTime? start = _StockTickerObject.LatestHistoricalDividendObjectOrDefault?.ExDividendDate;
        HistoricalDividendObject endHistoricalDividendObject = _StockTickerObject.OldestHistoricalDividendObjectOrDefault;
        DateTime? end = endHistoricalDividendObject != null ? new DateTime?(endHistoricalDividendObject.ExDividendDate) : null;

        // The oldest date is passed first and the latest second, the same order UpdateInGridRange
        // uses.
        DateRange inDatabaseRange = new DateRange(end, start);
        // Widened by the cached range so that cached entries outside the database records still
        // count.
        inDatabaseRange.ExtendRange(false, _InGridRange);

        _InDatabaseRange = inDatabaseRange;
    }

    private void UpdateInGridRange()
    {
        if (_HistoricalDividendObjects.Count > 0)
        {
            KeyValuePair<DateTime,IHistoricalDividend> first = _HistoricalDividendObjects.First();
            KeyValuePair<DateTime,IHistoricalDividend> last = _HistoricalDividendObjects.Last();

            _InGridRange = new DateRange(first.Key, last.Key);
            return;
        }

        _InGridRange = new DateRange();
    }

    private void AddNewValue(IHistoricalDividend dividend)
    {
        _InDatabaseRange.ExtendRange(false, new[] { dividend.ExDividendDate });
        _InGridRange.ExtendRange(false, new[] { dividend.ExDividendDate });
        _HistoricalDividendObjects[dividend.ExDividendDate] = dividend;
    }

    private void AddNewValues(IEnumerable<IHistoricalDividend> values)
    {
        foreach (IHistoricalDividend currentValue in values)
        {
            AddNewValue(currentValue);
        }
    }

    private void ReadFromStockTickerObject()
    {
        if (_InitializedReadHalf == false)
        {
            IList<HistoricalDividendObject> historicalDividendObjects = _StockTickerObject.HistoricalDividendObjects;

            // The Select is lazy, so each CreateHistoricalDividendCopy call happens as
            // AddNewValues enumerates it.
            IEnumerable<IDividendInfo> historicalDividends = historicalDividendObjects.Select<HistoricalDividendObject, IDividendInfo>((HistoricalDividendObject a) => a.CreateHistoricalDividendCopy());
            // A record whose date is already cached replaces the existing entry.
            AddNewValues(historicalDividends);
            UpdateInGridRange();
            // After loading, the database range is set to the span of all cached entries.
            _InDatabaseRange = _InGridRange;
            _InitializedReadHalf = true;
        }
    }

    private bool IsEmptyInternal()
    {
        // Callers must already hold the lock.
        return _InDatabaseRange.IsValid(false) == false;
    }

    private void ClearBars()
    {
        _Bars.Clear();
    }

    private void AdvanceBarsVersion()
    {
        _Bars.AdvanceVersion();
    }

    private DividendHistory CreateBars(int timerElapseCount)
    {
        // ToList snapshots the values, so later additions or removals do not change a page that
        // has already been built.
        DividendHistory results = new DividendHistory(timerElapseCount, _InDatabaseRange, _HistoricalDividendObjects.Values.ToList());
        return results;
    }
}
