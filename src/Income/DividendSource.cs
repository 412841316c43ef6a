using System;

/// <summary>
/// Stock symbol whose dividend and fundamental data are copied from the ticker and cached per
/// version; the data feed asks fundamentals for this kind of symbol only.
/// </summary>
public sealed class DividendSource : SymbolBase
{
    private readonly IMutableStockInfo m_stockInfo;
    private readonly VersionedCache<StockInfoCopy> m_stockInfoCache;
    private readonly ReaderWriterLockWrapper m_lock;

    public DividendSource(string symbol, IReadOnlyStockInfo stockInfo)
        : base(symbol)
    {
        // A private copy, so later changes to the ticker do not show here until Update is called.
        m_stockInfo = stockInfo.CreateStockInfoDataCopy();
        m_lock = new ReaderWriterLockWrapper();
        m_stockInfoCache = new VersionedCache<StockInfoCopy>(m_lock, new Func<int, StockInfoCopy>(CreateStockInfoCopy));
    }

    public StockInfoCopy GetStockInfo()
    {
        return m_stockInfoCache.GetOrCreate();
    }

    public override DataSourceInfo Resolve()
    {
        return GetStockInfo();
    }

    public override void Update(int version, ITickerSummary tickerSummary)
    {
        // Throws InvalidCastException when the summary is not stock info.
        Update(version, (IReadOnlyStockInfo)tickerSummary);
    }

    public void Update(int version, IReadOnlyStockInfo stockInfo)
    {
        // The data copy and the version change under one write lock.
        using (m_lock.AcquireWriteLock())
        {
            m_stockInfo.Update(stockInfo);
            m_stockInfoCache.SetVersion(version);
        }
    }

    public override void Update(ITickerSummary tickerSummary)
    {
        Update((IReadOnlyStockInfo)tickerSummary);
    }

    public void Update(IReadOnlyStockInfo stockInfo)
    {
        using (m_lock.AcquireWriteLock())
        {
            m_stockInfo.Update(stockInfo);
            m_stockInfoCache.AdvanceVersion();
        }
    }

    private StockInfoCopy CreateStockInfoCopy(int version)
    {
        return new StockInfoCopy(version, Symbol, m_stockInfo);
    }
}
