/// <summary>
/// Mutable futures info with optional tick size and tick value, updatable from read-only info.
/// </summary>
public interface IFuturesInfo : IStockInfo, ITickerSummary, IReadOnlyFuturesInfo {
    decimal? TickSize { get; set; }
    decimal? TickValue { get; set; }
    void Update(IReadOnlyFuturesInfo info);
}
