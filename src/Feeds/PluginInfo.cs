using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.Setting;

/// <summary>
/// One configured data feed of a feed group: the plug-in it runs, the user's settings for it, the
/// feed instances made for it (at most MaxThreads, handed out from a pool), the errors counted
/// against it, and whether it is disabled or has a request running.
/// </summary>
public sealed class PluginInfo
{
    private readonly DataFeedPluginInfo _dataFeedPluginInfo;
    private readonly IDataFeedSettings _dataFeedSettings;
    private readonly ResultList<DataFeedBase> _dataFeeds;
    private readonly ConcurrentBag<DataFeedBase> _instancePool;
    private int _exceptionCounter;
    private int _busy;
    private volatile bool _disabled;
    private readonly RateLimiter _throttle = new RateLimiter();

    public PluginInfo(DataFeedPluginInfo dataFeedPluginInfo, IDataFeedSettings dataFeedSettings)
    {
        _dataFeedPluginInfo = dataFeedPluginInfo;
        _dataFeedSettings = dataFeedSettings;
        _dataFeeds = new ResultList<DataFeedBase>();
        _instancePool = new ConcurrentBag<DataFeedBase>();

        int instances = System.Math.Max(1, dataFeedSettings.CommonSettings.MaxThreads);
        for (int i = 0; i < instances; i++)
        {
            DataFeedBase dataFeed = dataFeedPluginInfo.CreateDataFeed<DataFeedBase>(dataFeedSettings);
            _dataFeeds.Add(dataFeed);
            _instancePool.Add(dataFeed);
        }
    }

    public DataFeedPluginInfo DataFeedPluginInfo => _dataFeedPluginInfo;

    public IDataFeedSettings DataFeedSettings => _dataFeedSettings;

    /// <summary>
    /// Every instance made for this feed, whether in the pool or running.
    /// </summary>
    public IEnumerable<DataFeedBase> GetDataFeeds() => _dataFeeds;

    /// <summary>
    /// Instances free to run a request; a request takes one and gives it back when done.
    /// </summary>
    public ConcurrentBag<DataFeedBase> GetInstancePool() => _instancePool;

    public int GetExceptionCounter() => Volatile.Read(ref _exceptionCounter);

    public int IncrementExceptionCounter() => Interlocked.Increment(ref _exceptionCounter);

    public void ResetExceptionCounter() => Interlocked.Exchange(ref _exceptionCounter, 0);

    public bool IsPluginDisabled() => _disabled;

    public void Disable() => _disabled = true;

    public void Enable()
    {
        _disabled = false;
        ResetExceptionCounter();
    }

    public bool IsBusy() => Volatile.Read(ref _busy) != 0;

    public void MarkBusy() => Interlocked.Exchange(ref _busy, 1);

    public void MarkIdle() => Interlocked.Exchange(ref _busy, 0);

    public RateLimiter GetThrottle() => _throttle;
}
