using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;

/// <summary>
/// Manages the quotes from inital load until a refresh occurs (ie, when the
/// databases are refreshed or indicators are refreshed).
/// </summary>
public class QuoteSeries<T> where T : IReadOnlyQuote
{
    private readonly LogFileNameFormatter _Formatter;
    private readonly ReaderWriterLockWrapper _LoadLock;
    private DateRange _RangeInMemory;
    private DateRange _RangeInDatabase;
    private readonly SortedDictionary<DateTime, T> _MemoryQuotes;
    private readonly DataSource _DataSource;
    private bool _QuotesLoaded;
    private readonly QuoteLoader<T> _LoadQuotes;
    private readonly TickerUpdateHandler _LoadRange;
    private readonly TickerKey _TickerKey;
    private readonly int _CachedQuotesCount;
    private readonly VersionedCache<AsyncLoader<T>> _RetrievedQuotes;

    public QuoteSeries(DataSource dataSource, TickerKey tickerKey, int cachedQuotesCount, QuoteLoader<T> loadQuotes, TickerUpdateHandler loadRange)
    {
        _Formatter = new LogFileNameFormatter();
        _LoadLock = new ReaderWriterLockWrapper();
        _QuotesLoaded = false;

        _DataSource = dataSource;
        _TickerKey = tickerKey;
        _CachedQuotesCount = cachedQuotesCount;
        _LoadQuotes = loadQuotes;
        _LoadRange = loadRange;

        _MemoryQuotes = new SortedDictionary<DateTime, T>();
        _RangeInMemory = new DateRange();
        _RangeInDatabase = new DateRange();

        // Snapshots are rebuilt per version under the same lock that guards the quotes and ranges.
        _RetrievedQuotes = new VersionedCache<AsyncLoader<T>>(_LoadLock, _CreateRetrievedQuotes);
        _UpdateDatabaseRange();
    }

    /// <summary>
    /// Retrieves the last X quotes from memory or database depending on what is available
    /// </summary>
    public AsyncLoader<T> GetSnapshot()
    {
        return _RetrievedQuotes.GetOrCreate();
    }

    public RangePair GetSpanBounds()
    {
        using (_LoadLock.AcquireReadLock())
        {
            return new RangePair(_RangeInDatabase.Clone2(), _RangeInMemory.Clone2());
        }
    }

    public bool IsRangeMissing()
    {
        using (_LoadLock.AcquireReadLock())
        {
            return _IsRangeMissing();
        }
    }

    public Optional<T> GetLatestQuote()
    {
        using (_LoadLock.AcquireUpgradeableReadLock())
        {
            if (_IsRangeMissing())
            {
                return OptionFactory.GetSharedInstance();
            }

            // Loads from the database when nothing is in memory yet or memory ends before the
            // stored history does, so the last memory quote is the newest one known.
            if (!_RangeInMemory.IsValid(false) || _RangeInMemory.End < _RangeInDatabase.End)
            {
                // Taken inside the upgradeable read lock so the range checks above stay valid
                // while the load runs.
                using (_LoadLock.AcquireWriteLock())
                {
                    _LoadAllQuotesIfNeeded();
                    _ClearRetrievedQuotes();
                }
            }

            // Relies on the load leaving at least one quote; SortedDictionary keeps dates
            // ascending, so Last is the newest.
            return _MemoryQuotes.Values.Last();
        }
    }

    /// <summary>
    /// Removes stale quotes if the cache has too many.
    /// </summary>
    public void TrimHistory()
    {
        using (_LoadLock.AcquireWriteLock())
        {
            _RemoveStaleQuotes();
            _InvalidateRetrievedQuotes();
        }
    }

    /// <summary>
    /// Causes the quotes in the database and memory to be loaded.
    /// </summary>
    public void EnsureLoaded()
    {
        using (_LoadLock.AcquireWriteLock())
        {
            _LoadAllQuotesIfNeeded();
            _ClearRetrievedQuotes();
        }
    }

    /// <summary>
    /// Adds a single quote to memory and updates the ranges
    /// </summary>
    public void AddQuote(T quote)
    {
        using (_LoadLock.AcquireWriteLock())
        {
            _AddQuote(quote);

            _InvalidateRetrievedQuotes();
        }
    }

    /// <summary>
    /// Adds a multiple quotes to memory and updates the ranges
    /// </summary>
    public void AddQuotes(IEnumerable<T> quotes)
    {
        // An empty input returns before taking the write lock and leaves the snapshot version
        // unchanged.
        if (!quotes.Any())
        {
            return;
        }

        using (_LoadLock.AcquireWriteLock())
        {
            _AddQuotes(quotes);

            _InvalidateRetrievedQuotes();
        }
    }

    /// <summary>
    /// Removes the quotes that are already stored in the database so they can be
    /// loaded again with the latest database data.
    /// </summary>
    public void ResetLoadedQuotes()
    {
        using (_LoadLock.AcquireWriteLock())
        {
            if (_QuotesLoaded)
            {
                // Buffered so entries can be removed from the dictionary while iterating.
                foreach (T quote in EnumerableExtensions.ToBufferedList(_MemoryQuotes.Values))
                {
                    if (quote.QuoteStatus == QuoteStatus.InDatabase)
                    {
                        _MemoryQuotes.Remove(quote.DateTime); //so we can get fresh data from database at the end
                    }
                }

                _UpdateMemoryRange();

                _ClearRetrievedQuotes();

                // Cleared so the next latest-quote request or EnsureLoaded reloads from the
                // database.
                _QuotesLoaded = false;
            }

            // Runs even when nothing was loaded, since stored history may have changed.
            _UpdateDatabaseRange(); //update the database range
        }
    }

    private void _UpdateDatabaseRange()
    {
        DateRange range = new DateRange();
        IDateRange databaseRange = _LoadRange(_DataSource, _TickerKey, _CachedQuotesCount);
        // The database range is widened by the memory range so quotes added only in memory still
        // count as present.
        range.ExtendRange(false, databaseRange);
        range.ExtendRange(false, _RangeInMemory);
        _RangeInDatabase = range;
    }

    private void _UpdateMemoryRange()
    {
        if (_MemoryQuotes.Count > 0)
        {
            _RangeInMemory = new DateRange(_MemoryQuotes.First().Key, _MemoryQuotes.Last().Key);
        }
        else
        {
            _RangeInMemory = new DateRange();
        }
    }

    private void _AddQuote(T quote)
    {
        // Added quotes widen both ranges, so a quote not yet stored still makes the database range
        // look defined.
        _RangeInDatabase.ExtendRange(false, new[] { quote.DateTime });
        _RangeInMemory.ExtendRange(false, new[] { quote.DateTime });

        //If duplicate will overwrite existing value
        _MemoryQuotes[quote.DateTime] = quote;
    }

    private void _AddQuotes(IEnumerable<T> quotes)
    {
        foreach (T quote in quotes)
        {
            _AddQuote(quote);
        }
    }

    private void _RemoveStaleQuotes()
    {
        // The trim only starts once the count passes the configured threshold share of the cached
        // count, e.g. 100 cached at a threshold of 1.5 trims above 150 quotes.
        int maxQuotes = Convert.ToInt32(_CachedQuotesCount * AppSettingsStore.Instance.UserTickerDataSettings.MaxQuotesPercentThreshold);
        if (_MemoryQuotes.Count > maxQuotes)
        {
            ResultList<T> quotesInMemory = EnumerableExtensions.ToBufferedList(_MemoryQuotes.Values);
            // Only the oldest (Count - cached count) entries are candidates; quotes not yet in the
            // database are kept so unsaved data is never dropped.
            for (int i = 0; i < quotesInMemory.Count - _CachedQuotesCount; i++)
            {
                if (quotesInMemory[i].QuoteStatus == QuoteStatus.InDatabase)
                {
                    _MemoryQuotes.Remove(quotesInMemory[i].DateTime);
                }
            }

            // Ranges are rebuilt after removal because the first memory date may have moved
            // forward.
            _UpdateMemoryRange();
            _UpdateDatabaseRange();
        }
    }

    private void _LoadAllQuotesIfNeeded()
    {
        if (!_QuotesLoaded)
        {
            IEnumerable<T> dbQuotes = _LoadQuotes(_DataSource, _TickerKey, _CachedQuotesCount);

            _AddQuotes(dbQuotes); //all quotes are now in memory

            _UpdateMemoryRange();
            // After a full load, memory holds everything known, so the database range is taken
            // from memory.
            _RangeInDatabase = _RangeInMemory;
            _QuotesLoaded = true;
        }
    }

    /// <summary>
    /// Call only when already in read lock
    /// </summary>
    private bool _IsRangeMissing()
    {
        return !_RangeInDatabase.IsValid(false);
    }

    private void _ClearRetrievedQuotes()
    {
        _RetrievedQuotes.Clear();
    }

    private void _InvalidateRetrievedQuotes()
    {
        _RetrievedQuotes.AdvanceVersion();
    }

    private AsyncLoader<T> _CreateRetrievedQuotes(int version)
    {
        // The snapshot copies the values into a list, so later adds or trims do not alter a
        // handed-out snapshot.
        return new AsyncLoader<T>(version, _RangeInDatabase, _MemoryQuotes.Values.ToList());
    }
}
