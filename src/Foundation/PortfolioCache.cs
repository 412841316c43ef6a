/// <summary>
/// What of one ticker's feed data still has to be written to the database: a flag per kind of
/// data (set when new data arrives, cleared once written) and the version last taken from the
/// feed, so a version is applied only once.
/// </summary>
public sealed class PortfolioCache
{
    public bool FuturesInfo { get; set; }
    public long FuturesInfoVersion { get; set; }

    public bool RTHOHLCV { get; set; }
    public long RTHOHLCVVersion { get; set; }

    public bool ETHOHLCV { get; set; }
    public long ETHOHLCVVersion { get; set; }

    public bool LTHOHLCV { get; set; }
    public long LTHOHLCVVersion { get; set; }

    public bool HistoricalDividends { get; set; }
    public long HistoricalDividendsVersion { get; set; }
}
