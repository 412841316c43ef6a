using System.Collections.Concurrent;

/// <summary>
/// The feed commands of the main window's data-feed panel and menu.
/// </summary>
public sealed partial class DataFeedSession
{
    /// <summary>
    /// Starts the background work of the session: loads the tickers the portfolio needs, builds
    /// the feed groups and starts their schedules. Run once from the background queue at start-up.
    /// </summary>
    public void GetSecurityNamePortfolioStrategies()
    {
        ReloadData();
    }

    /// <summary>
    /// Rebuilds the feed instances of one group (so changed settings apply) and runs the group.
    /// </summary>
    public void RestartGroup(DataFeedGroupKey groupKey)
    {
        ThrowIfDisposed();
        _core.GetPendingEvents().Enqueue(FeedMessage.UpdateDataFeedInstancePool(groupKey));
        _core.QueueMarkRunning(groupKey);
    }

    /// <summary>
    /// Drops the requests of one group still waiting in the queue; requests of other groups stay
    /// in their order.
    /// </summary>
    public void ClearActiveSecurityTickets(DataFeedGroupKey groupKey)
    {
        ThrowIfDisposed();
        ConcurrentQueue<PriceQuery> pending = _core.GetPendingUpdates();
        int count = pending.Count;
        for (int i = 0; i < count && pending.TryDequeue(out PriceQuery request); i++)
        {
            if (request.GetHolding() != groupKey)
            {
                pending.Enqueue(request);
            }
        }
    }

    /// <summary>
    /// Rebuilds every feed instance and group and starts the schedules again.
    /// </summary>
    public void ReconnectAll()
    {
        ThrowIfDisposed();
        _core.GetPendingEvents().Enqueue(FeedMessage.UpdateDataFeeds());
    }

    /// <summary>
    /// Stops the engine's downloads; the main window calls it when the user logs off or exits.
    /// </summary>
    public void Stop()
    {
        ShutdownEngine();
    }
}
