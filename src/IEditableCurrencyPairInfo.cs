/// <summary>
/// Inherits ICurrencyPairInfo, so an editable copy can itself create another copy; Update copies
/// values back from a read-only instance.
/// </summary>
public interface IEditableCurrencyPairInfo : IStockInfo, ITickerSummary, ICurrencyPairInfo
{
    void Update( ICurrencyPairInfo currencyPairInfo );
}
