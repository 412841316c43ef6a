/// <summary>
/// Franked dividend with a franked percentage and a method that copies it as a franked dividend.
/// </summary>
public interface IReadOnlyFrankedDividend : IHistoricalDividend
{
    decimal PercentFranked { get; }
    IFrankedDividend CreateHistoricalAustralianDividendCopy();
}
