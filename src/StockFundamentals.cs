public sealed class StockFundamentals : TickerInfoBase, IMutableStockInfo, IStockInfo, ITickerSummary, IReadOnlyStockInfo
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
        MapperProvider.GetMapper().Map<IMutableStockInfo, StockFundamentals>(this, copy);
        return copy;
    }

    public override void Update(ITickerSummary ticker)
    {
        // The cast throws InvalidCastException when ticker does not implement IReadOnlyStockInfo.
        Update((IReadOnlyStockInfo)ticker);
    }

    public void Update(IReadOnlyStockInfo stockInfo)
    {
        CopyPopulatedFields(this, stockInfo);
    }

    /// <summary>
    /// Copies only the fields that newData has filled in, so a snapshot with gaps never wipes out
    /// values already held. A null field in newData leaves the field in updatable as it was, which
    /// also means a null cannot be used to clear a value. The ticker fields are copied first
    /// through the base class.
    /// </summary>
    public static void CopyPopulatedFields(IMutableStockInfo updatable, IReadOnlyStockInfo newData)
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
