/*
 * Chart host that loads time series singly, by name or all together, each load returning an
 * optional error.
 */
using System;
using PortfolioManager.TimeSeries;

public interface IHistoryLoader : IChartHost
{
    Optional<ErrorResult> LoadSeries(string name, ValueTimeSeries series);
    Optional<ErrorResult> LoadNamedSeries(string name);
    Optional<ErrorResult> LoadAllSeries();
    IDisposable BeginSeriesLoad();
}
