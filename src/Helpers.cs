using System;

public sealed class SourcePair
{
    private readonly DateRange _first;

    private readonly DateRange _second;

    public SourcePair(DateRange first, DateRange second)
    {
        _first = first;
        _second = second;
    }

    public DateRange GetFirst()
    {
        return _first;
    }

    public DateRange GetSecond()
    {
        return _second;
    }
}

/// <summary>
/// Holds one lazily built value for the current version. Changing the version or clearing throws
/// the value away, and it is built again when next asked for.
/// </summary>
public sealed class VersionedCache<T0> where T0 : class
{
    private readonly ReaderWriterLockWrapper _lock;

    private readonly Func<int, T0> _factory;

    private T0 _value;

    private volatile int _version;

    public VersionedCache(ReaderWriterLockWrapper lockWrapper, Func<int, T0> factory)
    {
        _lock = lockWrapper;
        _factory = factory;
        _version = 0;
    }

    /// <summary>
    /// Setting the version also drops the cached value, so the next GetOrCreate builds it again for
    /// the new version. This setter and the two methods below it take no lock.
    /// </summary>
    public void SetVersion(int version)
    {
        _version = version;
        _value = default(T0);
    }

    public void AdvanceVersion()
    {
        // The read and the write are two separate steps, so two callers running together can both
        // read 4 and both store 5.
        _version = _version + 1;
        _value = default(T0);
    }

    /// <summary>
    /// Clearing keeps the version and only forces the next GetOrCreate to build the value again.
    /// </summary>
    public void Clear()
    {
        _value = default(T0);
    }

    public int GetVersion()
    {
        var result = 0;
        using (_lock.AcquireReadLock())
        {
            result = _version;
        }
        return result;
    }

    public T0 GetOrCreate()
    {
        var result = default(T0);
        using (_lock.AcquireReadLock())
        {
            result = _value;
        }
        // A null value means "not built yet", so a factory that returns null is called again on
        // every access.
        if (result == null)
        {
            // Only one thread at a time runs the factory here, but a thread that waited on this
            // lock runs it again and replaces the value just stored, because the field is not
            // checked a second time.
            using (_lock.AcquireWriteLock())
            {
                // The factory takes the version read at this moment, so a value built here belongs
                // to that version. With version 3, the call is _factory(3).
                var created = _factory(_version);
                _value = created;
                result = created;
            }
        }
        return result;
    }
}

public static class DecimalExtensions
{
    /// <summary>
    /// Keeps the sign of the input because Truncate rounds toward zero: 3.75 gives 0.75, and -3.75
    /// gives -0.75. Whole numbers give 0.
    /// </summary>
    public static decimal FractionalPart(this decimal value)
    {
        var result = value - decimal.Truncate(value);
        return result;
    }
}

public sealed class StockFundamentals : TickerInfoBase, IMutableStockInfo, IStockInfo, ITickerSummary, IStockInfo2
{
    private decimal? _dividendPayoutRatio;

    private decimal? _trailingAnnualDividendRatePerUnit;

    private decimal? _trailingAnnualDividendYield;

    private decimal? _forwardAnnualDividendRatePerUnit;

    private decimal? _forwardAnnualDividendYield;

    private decimal? _earningsPerShare;

    private decimal? _bookValuePerShare;

    private decimal? _priceToSalesRatio;

    private decimal? _priceToEarningsRatio;

    private decimal? _priceEarningsToGrowthRatio;

    private long? _marketCapitalization;

    private long? _floatingStock;

    public decimal? DividendPayoutRatio
    {
        get
        {
            return _dividendPayoutRatio;
        }
        set
        {
            _dividendPayoutRatio = value;
        }
    }

    public decimal? TrailingAnnualDividendRatePerUnit
    {
        get
        {
            return _trailingAnnualDividendRatePerUnit;
        }
        set
        {
            _trailingAnnualDividendRatePerUnit = value;
        }
    }

    public decimal? TrailingAnnualDividendYield
    {
        get
        {
            return _trailingAnnualDividendYield;
        }
        set
        {
            _trailingAnnualDividendYield = value;
        }
    }

    public decimal? ForwardAnnualDividendRatePerUnit
    {
        get
        {
            return _forwardAnnualDividendRatePerUnit;
        }
        set
        {
            _forwardAnnualDividendRatePerUnit = value;
        }
    }

    public decimal? ForwardAnnualDividendYield
    {
        get
        {
            return _forwardAnnualDividendYield;
        }
        set
        {
            _forwardAnnualDividendYield = value;
        }
    }

    public decimal? EarningsPerShare
    {
        get
        {
            return _earningsPerShare;
        }
        set
        {
            _earningsPerShare = value;
        }
    }

    public decimal? BookValuePerShare
    {
        get
        {
            return _bookValuePerShare;
        }
        set
        {
            _bookValuePerShare = value;
        }
    }

    public decimal? PriceToSalesRatio
    {
        get
        {
            return _priceToSalesRatio;
        }
        set
        {
            _priceToSalesRatio = value;
        }
    }

    public decimal? PriceToEarningsRatio
    {
        get
        {
            return _priceToEarningsRatio;
        }
        set
        {
            _priceToEarningsRatio = value;
        }
    }

    public decimal? PriceEarningsToGrowthRatio
    {
        get
        {
            return _priceEarningsToGrowthRatio;
        }
        set
        {
            _priceEarningsToGrowthRatio = value;
        }
    }

    public long? MarketCapitalization
    {
        get
        {
            return _marketCapitalization;
        }
        set
        {
            _marketCapitalization = value;
        }
    }

    public long? FloatingStock
    {
        get
        {
            return _floatingStock;
        }
        set
        {
            _floatingStock = value;
        }
    }

    public override IStockInfo CreateTickerInfoDataCopy()
    {
        return CreateStockInfoDataCopy();
    }

    public IMutableStockInfo CreateStockInfoDataCopy()
    {
        // Maps onto a new instance, so changing the copy leaves this object untouched. The fields
        // that get copied are set by the AutoMapper configuration for IMutableStockInfo.
        var copy = new StockFundamentals();
        AutoMapperSetup.GetMapper().Map<IMutableStockInfo, StockFundamentals>(this, copy);
        return copy;
    }

    public override void Update(ITickerSummary ticker)
    {
        // The cast throws InvalidCastException when ticker does not implement IStockInfo2.
        Update((IStockInfo2)ticker);
    }

    public void Update(IStockInfo2 stockInfo)
    {
        CopyPopulatedFields(this, stockInfo);
    }

    /// <summary>
    /// Copies only the fields that newData has filled in, so a snapshot with gaps never wipes out
    /// values already held. A null field in newData leaves the field in updatable as it was, which
    /// also means a null cannot be used to clear a value. The ticker fields are copied first
    /// through the base class.
    /// </summary>
    public static void CopyPopulatedFields(IMutableStockInfo updatable, IStockInfo2 newData)
    {
        TickerInfoBase.CopyTickerInfo(updatable, newData);
        if (newData.DividendPayoutRatio.HasValue)
        {
            updatable.DividendPayoutRatio = newData.DividendPayoutRatio;
        }
        if (newData.TrailingAnnualDividendRatePerUnit.HasValue)
        {
            updatable.TrailingAnnualDividendRatePerUnit = newData.TrailingAnnualDividendRatePerUnit;
        }
        if (newData.TrailingAnnualDividendYield.HasValue)
        {
            updatable.TrailingAnnualDividendYield = newData.TrailingAnnualDividendYield;
        }
        if (newData.ForwardAnnualDividendRatePerUnit.HasValue)
        {
            updatable.ForwardAnnualDividendRatePerUnit = newData.ForwardAnnualDividendRatePerUnit;
        }
        if (newData.ForwardAnnualDividendYield.HasValue)
        {
            updatable.ForwardAnnualDividendYield = newData.ForwardAnnualDividendYield;
        }
        if (newData.EarningsPerShare.HasValue)
        {
            updatable.EarningsPerShare = newData.EarningsPerShare;
        }
        if (newData.BookValuePerShare.HasValue)
        {
            updatable.BookValuePerShare = newData.BookValuePerShare;
        }
        if (newData.PriceToSalesRatio.HasValue)
        {
            updatable.PriceToSalesRatio = newData.PriceToSalesRatio;
        }
        if (newData.PriceToEarningsRatio.HasValue)
        {
            updatable.PriceToEarningsRatio = newData.PriceToEarningsRatio;
        }
        if (newData.PriceEarningsToGrowthRatio.HasValue)
        {
            updatable.PriceEarningsToGrowthRatio = newData.PriceEarningsToGrowthRatio;
        }
        if (newData.MarketCapitalization.HasValue)
        {
            updatable.MarketCapitalization = newData.MarketCapitalization;
        }
        if (newData.FloatingStock.HasValue)
        {
            updatable.FloatingStock = newData.FloatingStock;
        }
    }
}

/// <summary>
/// AllowMultiple lets one property carry several labels. GetCustomAttributes returns them all.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
public sealed class FieldLabelAttribute : Attribute
{
    private readonly string _label;

    public FieldLabelAttribute(string label)
    {
        _label = label;
    }

    public string GetLabel()
    {
        return _label;
    }
}
