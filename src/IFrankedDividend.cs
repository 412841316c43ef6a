/// <summary>
/// Franked dividend with a writable franked percentage.
/// </summary>
public interface IFrankedDividend : IDividendInfo, IHistoricalDividend, IFrankedDividend2 {
    decimal PercentFranked { get; set; }
    void Update(IFrankedDividend2 source);
}
