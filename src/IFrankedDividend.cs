/// <summary>
/// Mutable franked dividend with a settable percent franked and an update from a read-only source.
/// </summary>
public interface IFrankedDividend : IDividendInfo, IHistoricalDividend, IReadOnlyFrankedDividend {
    decimal PercentFranked { get; set; }
    void Update(IReadOnlyFrankedDividend source);
}
