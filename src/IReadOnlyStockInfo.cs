/// <summary>
/// Read-only stock fundamentals held as nullable decimals and longs, so each figure can be absent,
/// plus a method that returns an IMutableStockInfo copy.
/// </summary>
public interface IReadOnlyStockInfo : ITickerSummary {
    decimal? DividendPayoutRatio { get; }
    decimal? TrailingAnnualDividendYield { get; }
    decimal? TrailingAnnualDividendRatePerUnit { get; }
    decimal? ForwardAnnualDividendRatePerUnit { get; }
    decimal? ForwardAnnualDividendYield { get; }
    decimal? EarningsPerShare { get; }
    decimal? BookValuePerShare { get; }
    decimal? PriceToSalesRatio { get; }
    decimal? PriceToEarningsRatio { get; }
    decimal? PriceEarningsToGrowthRatio { get; }
    long? MarketCapitalization { get; }
    long? FloatingStock { get; }
    IMutableStockInfo CreateStockInfoDataCopy();
}
