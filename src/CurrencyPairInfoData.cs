/// <summary>
/// Currency-pair ticker data that copies itself through the shared mapper and updates from another
/// summary via the base ticker copy. The cast in Update(ITickerSummary) throws InvalidCastException
/// for a non-null source that is not an ICurrencyPairInfo.
/// </summary>
public sealed class CurrencyPairInfoData : TickerInfoBase, IEditableCurrencyPairInfo, IStockInfo, ITickerSummary, ICurrencyPairInfo
{
    public override IStockInfo CreateTickerInfoDataCopy()
    {
        return CreateCurrencyPairInfoDataCopy();
    }

    public IEditableCurrencyPairInfo CreateCurrencyPairInfoDataCopy()
    {
        var currencyPairInfoData = new CurrencyPairInfoData();
        // Fills the new instance from this one, read through the editable interface.
        MapperProvider.GetMapper().Map<IEditableCurrencyPairInfo, CurrencyPairInfoData>(this, currencyPairInfoData);
        return currencyPairInfoData;
    }

    public override void Update(ITickerSummary source)
    {
        Update((ICurrencyPairInfo)source);
    }

    public void Update(ICurrencyPairInfo source)
    {
        CopyState(this, source);
    }

    public static void CopyState(IEditableCurrencyPairInfo destination, ICurrencyPairInfo source)
    {
        TickerInfoBase.CopyTickerInfo(destination, source);
    }
}
