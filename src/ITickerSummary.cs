/// <summary>
/// Ticker summary with a description, nullable 52-week range and moving averages, and a stock-info
/// copy method.
/// </summary>
public interface ITickerSummary
{
    string Description { get; }
    double? FiftyTwoWeekLow { get; }
    double? FiftyTwoWeekHigh { get; }
    double? FiftyDayAverage { get; }
    double? TwoHundredDayAverage { get; }
    IStockInfo CreateTickerInfoDataCopy();
}
