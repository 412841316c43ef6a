using System;
using System.Collections.Concurrent;
using System.IO;
using PortfolioManager.Core;

/// <summary>
/// The quote cache of a user session: the end-of-day, realtime and tick quote stores of every
/// ticker, one file each in the quotes folder, named by the ticker key's table names. A store is
/// opened on first use and kept open until the cache is disposed.
/// </summary>
public sealed class DataSource : IQuoteStore, IDisposable
{
    private readonly string _folder;
    private readonly ConcurrentDictionary<string, TimeSeriesStore<IEndOfDayQuote>> _endOfDayStores;
    private readonly ConcurrentDictionary<string, TimeSeriesStore<IRealtimeQuote>> _realtimeStores;
    private readonly ConcurrentDictionary<string, TimeSeriesStore<IQuoteSnapshot>> _tickStores;
    private bool _disposed;

    /// <summary>
    /// Keeps the quotes in "Quotes" beside the program's database in the user's documents.
    /// </summary>
    public DataSource()
        : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PortfolioManager", "Quotes"))
    {
    }

    public DataSource(string folder)
    {
        _folder = folder;
        _endOfDayStores = new ConcurrentDictionary<string, TimeSeriesStore<IEndOfDayQuote>>();
        _realtimeStores = new ConcurrentDictionary<string, TimeSeriesStore<IRealtimeQuote>>();
        _tickStores = new ConcurrentDictionary<string, TimeSeriesStore<IQuoteSnapshot>>();
    }

    public string GetFolder() => _folder;

    public TimeSeriesStore<IEndOfDayQuote> GetEndOfDayQuotes(TickerKey tickerKey)
    {
        return Open(_endOfDayStores, tickerKey.ToTableName(), new EndOfDayQuoteSerializer());
    }

    public TimeSeriesStore<IRealtimeQuote> GetRealtimeQuotes(TickerKey tickerKey)
    {
        return Open(_realtimeStores, tickerKey.ToRtTableName(), new RealtimeQuoteSerializer());
    }

    public TimeSeriesStore<IQuoteSnapshot> GetTickQuotes(TickerKey tickerKey)
    {
        return Open(_tickStores, tickerKey.ToTickTableName(), new TickQuoteSerializer());
    }

    private TimeSeriesStore<T> Open<T>(ConcurrentDictionary<string, TimeSeriesStore<T>> stores, string tableName, IVersionedRecord<T> recordType)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(DataSource));
        }
        return stores.GetOrAdd(tableName, name =>
        {
            Directory.CreateDirectory(_folder);
            return new TimeSeriesStore<T>(Path.Combine(_folder, name + ".dat"), recordType);
        });
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }
        _disposed = true;
        foreach (var store in _endOfDayStores.Values)
        {
            ((IDisposable)store).Dispose();
        }
        foreach (var store in _realtimeStores.Values)
        {
            ((IDisposable)store).Dispose();
        }
        foreach (var store in _tickStores.Values)
        {
            ((IDisposable)store).Dispose();
        }
        _endOfDayStores.Clear();
        _realtimeStores.Clear();
        _tickStores.Clear();
    }
}
