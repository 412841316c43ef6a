/*
 * Holds a private copy of a currency pair's data and hands out records of it through a versioned
 * cache. Each Update overwrites the copy under the write lock of the same lock object the cache
 * receives. It then changes the cache's version, either to the given number or by advancing it.
 * GetPair and Resolve read through that cache, which builds records with CreateCurrencyPairRecord
 * from the symbol and the copied data.
 */
using System;

/// <summary>
/// Currency pair symbol whose data is copied from the source and cached per version.
/// </summary>
public sealed class CurrencyPairModel : SymbolBase
{
    private readonly IEditableCurrencyPairInfo m_currencyPairInfo;
    private readonly VersionedCache<CurrencyPairRecord> m_currencyPairCache;
    private readonly ReaderWriterLockWrapper m_lock;

    public CurrencyPairModel(string symbol, ICurrencyPairInfo currencyPairInfo)
        : base(symbol)
    {
        // Later updates are written into this copy, not into the caller's object.
        m_currencyPairInfo = currencyPairInfo.CreateCurrencyPairInfoDataCopy();
        m_lock = new ReaderWriterLockWrapper();
        m_currencyPairCache = new VersionedCache<CurrencyPairRecord>(m_lock, new Func<int, CurrencyPairRecord>(CreateCurrencyPairRecord));
    }

    public CurrencyPairRecord GetPair()
    {
        return m_currencyPairCache.GetOrCreate();
    }

    public override DataSourceInfo Resolve()
    {
        return GetPair();
    }

    public override void Update(int version, ITickerSummary tickerSummary)
    {
        // The summary must also implement ICurrencyPairInfo; otherwise the cast throws
        // InvalidCastException.
        Update(version, (ICurrencyPairInfo)tickerSummary);
    }

    public void Update(int version, ICurrencyPairInfo currencyPairInfo)
    {
        using (m_lock.AcquireWriteLock())
        {
            m_currencyPairInfo.Update(currencyPairInfo);
            m_currencyPairCache.SetVersion(version);
        }
    }

    public override void Update(ITickerSummary tickerSummary)
    {
        Update((ICurrencyPairInfo)tickerSummary);
    }

    public void Update(ICurrencyPairInfo currencyPairInfo)
    {
        using (m_lock.AcquireWriteLock())
        {
            m_currencyPairInfo.Update(currencyPairInfo);
            m_currencyPairCache.AdvanceVersion();
        }
    }

    private CurrencyPairRecord CreateCurrencyPairRecord(int version)
    {
        return new CurrencyPairRecord(version, Symbol, m_currencyPairInfo);
    }
}
