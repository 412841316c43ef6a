public interface IReadOnlyFuturesInfo : ITickerSummary
{
    /// <summary>
    /// Nullable, so either value may be absent for a contract.
    /// </summary>
    decimal? TickSize { get; }
    decimal? TickValue { get; }
    IFuturesInfo CreateFuturesInfoDataCopy();
}
