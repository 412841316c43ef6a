using System.Collections.Generic;
using System.Windows.Threading;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rotates a group's data-feed plugins. requests is a round-robin list, standby is the plugin in
/// use, and active is the one it last replaced.
/// </summary>
public sealed class DataFeedQueue
{
    private readonly Queue<PluginInfo> requests;
    private PluginInfo active;
    private PluginInfo standby;
    private bool paused;
    private readonly DataFeedGroupKey source;
    private readonly PortfolioManager.Core.MarketInfo marketInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataFeedQueue"/> class.
    /// </summary>
    public DataFeedQueue(Dispatcher currentThreadDispatcher, DataFeedGroupKey dataFeedSource, PortfolioManager.Core.MarketInfo marketInfo, DataFeedDataType dataFeedDataType, ExactDataFeedType exactDataFeedType, bool isManual)
    {
        requests = new Queue<PluginInfo>();
        // Both start null. The first ResolveNextStep call takes a standby from the queue.
        SetStandby(null);
        SetActive(null);
        SetPaused(false);
        source = dataFeedSource;
        this.marketInfo = marketInfo;
        DataFeedDataType = dataFeedDataType;
        ExactDataFeedType = exactDataFeedType;
        IsManual = isManual;
    }

    public IReadOnlyCollection<PluginInfo> GetRequests()
    {
        return requests;
    }

    public PluginInfo GetActive()
    {
        return active;
    }

    private void SetActive(PluginInfo value)
    {
        active = value;
    }

    public PluginInfo GetStandby()
    {
        return standby;
    }

    private void SetStandby(PluginInfo value)
    {
        standby = value;
    }

    public bool IsPaused()
    {
        return paused;
    }

    private void SetPaused(bool value)
    {
        paused = value;
    }

    public DataFeedGroupKey GetSource()
    {
        return source;
    }

    /// <summary>
    /// Gets the market information.
    /// </summary>
    public PortfolioManager.Core.MarketInfo GetMarketInfo()
    {
        return marketInfo;
    }

    public DataFeedDataType DataFeedDataType { get; }


    public ExactDataFeedType ExactDataFeedType { get; }

    public bool IsManual { get; }


    public void Enqueue(PluginInfo dataFeedWorker)
    {
        requests.Enqueue(dataFeedWorker);
    }

    /// <summary>
    /// Disables every queued plugin and clears the pause flag. Active and standby are left set.
    /// </summary>
    public void StopAll()
    {
        foreach (var dataFeedWorker in requests)
        {
            dataFeedWorker.Disable();
        }

        SetPaused(false);
    }

    /// <summary>
    /// Keeps the standby, swaps it for the plugin at the queue head, or pauses.
    /// </summary>
    public SelectionStatus ResolveNextStep()
    {
        // The head is put back at the tail so it stays in the rotation. The recursion happens only
        // once, because standby is then non-null.
        if (GetStandby() == null && requests.Count > 0)
        {
            SetStandby(requests.Dequeue());
            requests.Enqueue(GetStandby());
            return ResolveNextStep();
        }

        // Only StopAll clears the flag. Until then every call returns here without checking any
        // plugin.
        if (IsPaused())
        {
            return SelectionStatus.IsEnabledAndReadyForQueueToClosePricesEntryList;
        }

        if (GetStandby() == null)
        {
            SetPaused(true);
            return SelectionStatus.IsEnabledAndReadyForQueueToClosePricesEntryList;
        }

        // The standby stays if it is enabled and either not set to disable at the limit or its
        // error count is below MaxErrors. With MaxErrors 5, 4 errors keeps it and 5 does not.
        if (!GetStandby().IsPluginDisabled() && (!GetStandby().DataFeedSettings.CommonSettings.DisableWhenMaxErrorsReached || GetStandby().GetExceptionCounter() < GetStandby().DataFeedSettings.CommonSettings.MaxErrors))
        {
            SetPaused(false);
            return SelectionStatus.IsNone;
        }

        // With a single queued plugin the head is the standby itself.
        if (requests.Count > 1)
        {
            var unusedDataFeedWorker = requests.Peek();
            // Uses < like the standby check, so a backup with exactly MaxErrors errors is
            // not taken.
            if (!unusedDataFeedWorker.IsPluginDisabled() && (!unusedDataFeedWorker.DataFeedSettings.CommonSettings.DisableWhenMaxErrorsReached || unusedDataFeedWorker.GetExceptionCounter() < unusedDataFeedWorker.DataFeedSettings.CommonSettings.MaxErrors))
            {
                // Now we can use the other data feed item
                SetActive(GetStandby());
                // The head becomes standby and rotates to the tail, so the next switch reaches
                // another plugin.
                SetStandby(unusedDataFeedWorker);
                requests.Dequeue();
                requests.Enqueue(unusedDataFeedWorker);
                SetPaused(false);
                return SelectionStatus.IsSwitched;
            }
        }

        // Neither plugin is usable. Later calls return this status without retrying.
        SetPaused(true);
        return SelectionStatus.IsEnabledAndReadyForQueueToClosePricesEntryList;
    }
}
