using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core.Plugin;

/// <summary>
/// Keeps the user's data feeds in groups (one market, data type and update mode per
/// DataFeedGroupKey), picks the plugin each group uses, and starts, stops and restarts their
/// schedules through a DataFeedScheduler.
/// </summary>
public sealed class DataFeedGroupManager : DispatcherViewModelBase, IDisposable
{
    private bool disposed;
    private readonly KeyedEntryMap groups;
    // Keys stay the same across rebuilds, so group infos and queued commands keep naming the
    // same group.
    private readonly Dictionary<Tuple<MarketObjectId, ExactDataFeedType, bool>, DataFeedGroupKey> groupKeys;
    private readonly DataFeedScheduler scheduler;

    public DataFeedGroupManager(Dispatcher invoker, DataSource dataSource, TypeSafeObjectID<UserObject> userID, IDataFeedEngine engine)
        : base(invoker, dataSource, userID, engine)
    {
        groups = new KeyedEntryMap();
        groupKeys = new Dictionary<Tuple<MarketObjectId, ExactDataFeedType, bool>, DataFeedGroupKey>();
        scheduler = new DataFeedScheduler(invoker, dataSource, userID, engine);
    }

    public Dictionary<DataFeedGroupKey, DataFeedQueue> GetDataFeedGroups()
    {
        return groups.GetEntriesByKey();
    }

    /// <summary>
    /// Rebuilds the groups from the user's active data feeds; within a group the feeds keep the
    /// user's order, and the first usable one becomes the group's plugin.
    /// </summary>
    public void UpdateDataFeedInstances()
    {
        ThrowIfDisposed();
        scheduler.StopAll();
        GetDataFeedGroups().Clear();
        foreach (var activeDataFeed in new UserDataHolder(GetObjectId(), false, false).GetActiveDataFeedController().ActiveDataFeeds)
        {
            var commonSettings = activeDataFeed.DataFeedSettings.CommonSettings;
            var pluginInfo = activeDataFeed.DataFeedPluginInfo;
            var groupId = Tuple.Create(commonSettings.MarketInfo.MarketKey, pluginInfo.ExactDataFeedType, commonSettings.IsManual);
            if (!groupKeys.TryGetValue(groupId, out var groupKey))
            {
                groupKey = new DataFeedGroupKey((long)groupKeys.Count + 1);
                groupKeys.Add(groupId, groupKey);
            }
            if (!GetDataFeedGroups().TryGetValue(groupKey, out var group))
            {
                group = new DataFeedQueue(GetDispatcher(), groupKey, commonSettings.MarketInfo, pluginInfo.DataFeedDataType, pluginInfo.ExactDataFeedType, commonSettings.IsManual);
                GetDataFeedGroups().Add(groupKey, group);
            }
            group.Enqueue(new PluginInfo(pluginInfo, activeDataFeed.DataFeedSettings));
        }
        UpdateDataRequirements();
    }

    /// <summary>
    /// Selects again the plugin each group uses, so a group drops a plugin that has failed.
    /// </summary>
    public void UpdateDataRequirements()
    {
        ThrowIfDisposed();
        foreach (var group in GetDataFeedGroups().Values)
        {
            group.ResolveNextStep();
        }
    }

    /// <summary>
    /// Rebuilds the scheduled actions and timers from the groups that are not paused.
    /// </summary>
    public void UpdateSchedules()
    {
        ThrowIfDisposed();
        scheduler.StopAll();
        scheduler.StartFeeds(groups);
    }

    /// <summary>
    /// Starts the timers and runs the automatic feeds, which have no timer.
    /// </summary>
    public void Start()
    {
        ThrowIfDisposed();
        scheduler.ResumeAll();
        scheduler.RunManualActions();
    }

    public void Stop()
    {
        ThrowIfDisposed();
        scheduler.PauseAll();
    }

    /// <summary>
    /// Returns true when requests of the group cannot run. hasRequiredPlugins is false only when
    /// the group is paused although it has a plugin, which is then the plugin reported.
    /// </summary>
    public bool IsDataFeedBlocked(DataFeedGroupKey groupKey, out PluginInfo pluginInfo, out DataFeedGroupState groupState, out bool hasRequiredPlugins)
    {
        ThrowIfDisposed();
        pluginInfo = null;
        groupState = DataFeedGroupState.Disabled;
        hasRequiredPlugins = true;
        if (!GetDataFeedGroups().TryGetValue(groupKey, out var group))
        {
            return true;
        }

        var status = group.ResolveNextStep();
        pluginInfo = group.GetStandby();
        if (group.IsPaused() || pluginInfo == null)
        {
            hasRequiredPlugins = pluginInfo == null;
            return true;
        }

        groupState = status == SelectionStatus.IsSwitched ? DataFeedGroupState.Enabled : DataFeedGroupState.Running;
        return false;
    }

    /// <summary>
    /// Puts back into the pool of each plugin of the group every instance that is not in it.
    /// </summary>
    public void UpdateDataFeedInstancePool(DataFeedGroupKey groupKey)
    {
        ThrowIfDisposed();
        if (GetDataFeedGroups().TryGetValue(groupKey, out var group))
        {
            foreach (var pluginInfo in group.GetRequests())
            {
                var pool = pluginInfo.GetInstancePool();
                foreach (var dataFeed in pluginInfo.GetDataFeeds())
                {
                    if (!pool.Contains(dataFeed))
                    {
                        pool.Add(dataFeed);
                    }
                }
                pluginInfo.MarkIdle();
            }
        }
    }

    public void RunDataFeed(DataFeedGroupKey groupKey)
    {
        ThrowIfDisposed();
        scheduler.RunStartAction(groupKey);
    }

    /// <summary>
    /// Enables every plugin of the group again and clears its pause. Returns true when the group
    /// stays paused (unknown group or no usable plugin).
    /// </summary>
    public bool EnableDataFeed(DataFeedGroupKey groupKey)
    {
        ThrowIfDisposed();
        if (!GetDataFeedGroups().TryGetValue(groupKey, out var group))
        {
            return true;
        }

        group.StopAll();
        foreach (var pluginInfo in group.GetRequests())
        {
            pluginInfo.Enable();
        }
        group.ResolveNextStep();
        return group.IsPaused();
    }

    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
    }

    public void Dispose()
    {
        if (!disposed)
        {
            scheduler.Dispose();
            disposed = true;
        }
    }
}
