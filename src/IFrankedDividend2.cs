/// <summary>
/// Historical dividend with the percentage that is franked.
/// </summary>
public interface IFrankedDividend2 : IHistoricalDividend
{
    decimal PercentFranked { get; }
    IFrankedDividend CreateHistoricalAustralianDividendCopy();
}
