/// <summary>
/// Writable stock fundamentals: ten nullable decimal ratios, yields and per-share figures, nullable
/// long market capitalization and floating stock, so any figure can be unknown, plus an Update that
/// takes read-only stock info.
/// </summary>
public interface IMutableStockInfo : IStockInfo, ITickerSummary, IReadOnlyStockInfo {
    decimal? DividendPayoutRatio { get; set; }
    decimal? TrailingAnnualDividendRatePerUnit { get; set; }
    decimal? TrailingAnnualDividendYield { get; set; }
    decimal? ForwardAnnualDividendRatePerUnit { get; set; }
    decimal? ForwardAnnualDividendYield { get; set; }
    decimal? EarningsPerShare { get; set; }
    decimal? BookValuePerShare { get; set; }
    decimal? PriceToSalesRatio { get; set; }
    decimal? PriceToEarningsRatio { get; set; }
    decimal? PriceEarningsToGrowthRatio { get; set; }
    long? MarketCapitalization { get; set; }
    long? FloatingStock { get; set; }
    void Update(IReadOnlyStockInfo info);
}
