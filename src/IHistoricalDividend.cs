/*
 * Historical dividend with a settable status, pay and ex-dividend dates, a per-unit rate, and a
 * method returning a dividend-info copy.
 */
using System;
using PortfolioManager.Core;

public interface IHistoricalDividend {
    HistoricalDividendStatus HistoricalDividendStatus { get; set; }
    DateTime DividendPayDate { get; }
    decimal DividendRatePerUnit { get; }
    DateTime ExDividendDate { get; }
    IDividendInfo CreateHistoricalDividendCopy();
}
