/// <summary>
/// Stores the result of CreateStockInfoDataCopy once, at construction, and returns that same stored
/// object from both GetStockInfo and GetStockInfoCopy without reading the passed stockInfo again.
/// </summary>
public sealed class StockInfoCopy : DataSourceInfo
{
    private readonly IReadOnlyStockInfo stockInfo;

    public StockInfoCopy(int id, string name, IReadOnlyStockInfo stockInfo)
        : base(id, name)
    {
        this.stockInfo = stockInfo.CreateStockInfoDataCopy();
    }

    public override ITickerSummary GetStockInfo()
    {
        return this.GetStockInfoCopy();
    }

    public IReadOnlyStockInfo GetStockInfoCopy()
    {
        return this.stockInfo;
    }
}
