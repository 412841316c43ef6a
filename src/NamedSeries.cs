/*
 * Value type that pairs a name with a value time series.
 */
using PortfolioManager.TimeSeries;

public struct NamedSeries
{
    public string Name;
    public ValueTimeSeries Series;
}
