using PortfolioManager.AppSetting;

/// <summary>
/// A data source item holding a copy of a currency pair info.
/// </summary>
public sealed class CurrencyPairRecord : DataSourceInfo
{
    private readonly ICurrencyPairInfo _currencyPairInfo;

    #region constructors

    /// <summary>
    /// Initializes the object.
    /// </summary>
    public CurrencyPairRecord(int dataVersion, string value, ICurrencyPairInfo currencyPairInfo)
        : base(dataVersion, value)
    {
        // Stores a data copy, so later changes to the passed-in info do not show in this record.
        this._currencyPairInfo = currencyPairInfo.CreateCurrencyPairInfoDataCopy();
    }
    #endregion

    [System.Runtime.CompilerServices.SpecialName]
    public override ITickerSummary ProvideCurrencyPairInfo()
    {
        // Returns the stored copy, so every call yields the same instance.
        return this.GetCurrencyPairInfo();
    }

    #region public methods

    /// <summary>
    /// Gets the copied currency pair info.
    /// </summary>
    public ICurrencyPairInfo GetCurrencyPairInfo()
    {
        return this._currencyPairInfo;
    }
    #endregion
}
