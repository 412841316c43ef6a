using System;

/// <summary>
/// A versioned snapshot of the information a data feed delivered for one ticker (stock,
/// currency-pair or futures information). The version grows with every delivery, so the ticker
/// persistence saves a snapshot only when its version is newer than the one saved last. Each kind
/// of snapshot gives its own information; the others give null.
/// </summary>
public abstract class DataSourceInfo
{
    private readonly int _version;
    private readonly string _name;

    protected DataSourceInfo(int version, string name)
    {
        _version = version;
        _name = name;
    }

    public int Version => _version;

    public string Name => _name;

    public virtual ITickerSummary ProvideCurrencyPairInfo() => null;

    public virtual ITickerSummary FuturesInfoCopy => null;

    public virtual ITickerSummary GetStockInfo() => null;

    /// <summary>
    /// A fresh copy of the futures information, for writing into a futures ticker.
    /// </summary>
    public IFuturesInfo CreateFuturesInfoDataCopy()
    {
        if (FuturesInfoCopy is IReadOnlyFuturesInfo futuresInfo)
        {
            return futuresInfo.CreateFuturesInfoDataCopy();
        }
        throw new InvalidOperationException(string.Format("{0} holds no futures information.", GetType().Name));
    }
}
