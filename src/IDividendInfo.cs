using System;

public interface IDividendInfo : IHistoricalDividend
{
    DateTime DividendPayDate { get; set; }
    decimal DividendRatePerUnit { get; set; }
    DateTime ExDividendDate { get; set; }
    void Update( IHistoricalDividend historicalDividend );
}
