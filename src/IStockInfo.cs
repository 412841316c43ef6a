public interface IStockInfo : ITickerSummary
{
    string Description { get; set; }
    double? FiftyTwoWeekLow { get; set; }
    double? FiftyTwoWeekHigh { get; set; }
    double? FiftyDayAverage { get; set; }
    double? TwoHundredDayAverage { get; set; }
    void Update( ITickerSummary tickerSummary );
}
