/*
 * Drives event-driven data feeds for groups of plugins taken from a KeyedEntryMap.
 * StartEventDrivenFeeds walks each group's standby plugin and queued requests and, for
 * event-driven plugins, rebuilds every feed's subscriptions as historical-data requests per
 * tick-data context. The intraday and daily methods start, stop or initialize the standby plugin
 * of each non-paused, non-manual event-driven group of the matching data type. The per-plugin
 * helpers catch a failing feed's exception, log it to the store, add a message to the session's
 * feed engine messages and report overall success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.EventDriven;

public sealed class EventDrivenFeedManager : DispatcherViewModelBase
{
    public EventDrivenFeedManager(System.Windows.Threading.Dispatcher dispatcher, DataSource dataSource, TypeSafeObjectID<UserObject> userId, IDataFeedEngine engine)
        : base(dispatcher, dataSource, userId, engine)
    {
    }

    /// <summary>
    /// Unlike the intraday and daily methods, this one does not skip paused or manual groups; the
    /// update-mode filter is applied later, in SubscribeDataFeeds.
    /// </summary>
    public void StartEventDrivenFeeds(KeyedEntryMap entries)
    {
        foreach (KeyValuePair<DataFeedGroupKey, DataFeedQueue> entry in entries.GetEntriesByKey())
        {
            // The standby plugin is handled before the group's queued requests, so both get their
            // subscriptions built.
            SubscribeDataFeeds(entry.Value.GetStandby());
            foreach (PluginInfo plugin in entry.Value.GetRequests())
            {
                SubscribeDataFeeds(plugin);
            }
        }
    }

    private void SubscribeDataFeeds(PluginInfo plugin)
    {
        // Plugins of any other update mode are left untouched here.
        if (plugin.DataFeedPluginInfo.DataFeedPluginType == UpdateMode.EventDriven)
        {
            foreach (DataFeedBase dataFeed in plugin.GetDataFeeds())
            {
                SubscribeDataFeed(dataFeed);
            }
        }
    }

    private void SubscribeDataFeed(DataFeedBase feed)
    {
        // The cast throws InvalidCastException for a feed that is not a DataFeedInstance, and
        // nothing here catches it.
        DataFeedInstance dataFeed = (DataFeedInstance)feed;
        Type feedType = dataFeed.GetType();

        IEnumerable<KeyValuePair<TickerKey, PortfolioContext>> contexts;
        // A feed bound to a market serves only contexts owned by that market's key; a feed without
        // market info serves every context in the session's tick data. The Where is deferred and
        // runs during the loop below, after ClearSubscriptions.
        if (dataFeed.MarketInfo.HasValue())
        {
            contexts = GetSession().GetTickData().Where(pair =>
                pair.Value.GetOwner() == dataFeed.MarketInfo.Value.MarketKey);
        }
        else
        {
            contexts = GetSession().GetTickData();
        }

        // Subscriptions are cleared before any new request is made, so the requests made below for
        // this feed do not pile onto those from an earlier call.
        dataFeed.ClearSubscriptions();

        foreach (KeyValuePair<TickerKey, PortfolioContext> context in contexts)
        {
            TickerQuoteSourcesBase quoteSources = context.Value.GetSelection();
            ServiceContainer services = context.Value.GetLayout();

            // The feed's concrete type chooses which quote ranges and which service supply the
            // dates. IsSubclassOf is false for the base type itself, so a feed whose type is
            // exactly one of these bases reaches the exception branch.
            if (feedType.IsSubclassOf(typeof(EndOfDayDataFeedBase)))
            {
                // A context whose database flag is clear is skipped; the realtime and tick
                // branches nest the same kind of check instead, with the same effect.
                if (!services.GetDatabase().IsFlagSet())
                {
                    continue;
                }
                RangePair ranges = quoteSources.GetEndOfDayQuotes().GetRanges();
                // Only the first of the end-of-day quote ranges is split; each resulting range
                // that passes IsValid(true) becomes one historical request with a newly created
                // descriptor.
                foreach (IDateRange range in services.GetDatabase().Split(ranges.FirstRange()))
                {
                    if (range.IsValid(true))
                    {
                        dataFeed.RequestHistoricalData(context.Key, quoteSources.CreateDescriptor(), range.StartDate.Value, range.EndDate.Value);
                    }
                }
            }
            else if (feedType.IsSubclassOf(typeof(RealtimeDataFeedBase)))
            {
                if (services.GetLogger().IsFlagSet())
                {
                    RangePair ranges = quoteSources.GetRealtimeQuotes().GetRanges();
                    // Realtime feeds get their ranges from the logger service's SplitRange rather
                    // than the database.
                    foreach (IDateRange range in services.GetLogger().SplitRange(ranges.FirstRange()))
                    {
                        if (range.IsValid(true))
                        {
                            dataFeed.RequestHistoricalData(context.Key, quoteSources.CreateDescriptor(), range.StartDate.Value, range.EndDate.Value);
                        }
                    }
                }
            }
            else if (feedType.IsSubclassOf(typeof(TickDataFeedBase)))
            {
                if (services.GetConfiguration().IsFlagSet())
                {
                    RangePair ranges = quoteSources.GetTickQuotes().GetRanges();
                    // Tick feeds take their ranges from the configuration service's Difference
                    // instead of a split.
                    foreach (IDateRange range in services.GetConfiguration().Difference(ranges.FirstRange()))
                    {
                        if (range.IsValid(true))
                        {
                            dataFeed.RequestHistoricalData(context.Key, quoteSources.CreateDescriptor(), range.StartDate.Value, range.EndDate.Value);
                        }
                    }
                }
            }
            else
            {
                // An unsupported feed type throws out of the whole call, so later contexts, feeds
                // and plugins get no requests; with no contexts the loop never runs and nothing is
                // thrown.
                throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467433502), feedType));
            }
        }
    }

    public void StartIntradayFeeds(KeyedEntryMap entries)
    {
        foreach (KeyValuePair<DataFeedGroupKey, DataFeedQueue> entry in entries.GetEntriesByKey())
        {
            // Paused groups are skipped before any plugin is checked.
            if (entry.Value.IsPaused())
            {
                continue;
            }
            // Only the standby plugin is started; the group's queued requests are not touched
            // here.
            if (!entry.Value.IsManual
                && entry.Value.GetStandby().DataFeedPluginInfo.DataFeedPluginType == UpdateMode.EventDriven
                && entry.Value.GetStandby().DataFeedPluginInfo.DataFeedDataType == DataFeedDataType.Intraday)
            {
                StartDataFeed(entry.Value.GetStandby());
            }
        }
    }

    public void StopIntradayFeeds(KeyedEntryMap entries)
    {
        foreach (KeyValuePair<DataFeedGroupKey, DataFeedQueue> entry in entries.GetEntriesByKey())
        {
            if (entry.Value.IsPaused())
            {
                continue;
            }
            // Uses the same filter as StartIntradayFeeds, so it stops the groups that Start would
            // pick as long as their pause and manual flags are unchanged.
            if (!entry.Value.IsManual
                && entry.Value.GetStandby().DataFeedPluginInfo.DataFeedPluginType == UpdateMode.EventDriven
                && entry.Value.GetStandby().DataFeedPluginInfo.DataFeedDataType == DataFeedDataType.Intraday)
            {
                StopDataFeed(entry.Value.GetStandby());
            }
        }
    }

    /// <summary>
    /// Calls Start on each intraday feed of the plugin. A failure is logged, added to the session's
    /// messages and makes the result false, while the remaining feeds are still processed.
    /// </summary>
    public bool StartDataFeed(PluginInfo plugin)
    {
        bool success = true;
        // The foreach casts each feed to IntradayDataFeedBase outside the try, so a feed of
        // another type ends the call with an exception instead of being logged.
        foreach (IntradayDataFeedBase dataFeed in plugin.GetDataFeeds())
        {
            try
            {
                dataFeed.Start();
            }
            catch (Exception ex)
            {
                // The same text, built from the plugin name, goes to the log together with the
                // exception and to the session's messages.
                string message = string.Format(ResourceStrings.Lookup(-467433600), plugin.DataFeedPluginInfo.Name);
                GetStore().LogError(message, ex);
                GetSession().DataFeedEngineMessages.InsertFromText(message);
                success = false;
            }
        }
        return success;
    }

    /// <summary>
    /// Calls Stop on each intraday feed, with the same per-feed error handling and result as
    /// StartDataFeed.
    /// </summary>
    public bool StopDataFeed(PluginInfo plugin)
    {
        bool success = true;
        foreach (IntradayDataFeedBase dataFeed in plugin.GetDataFeeds())
        {
            try
            {
                dataFeed.Stop();
            }
            catch (Exception ex)
            {
                string message = string.Format(ResourceStrings.Lookup(-467434297), plugin.DataFeedPluginInfo.Name);
                GetStore().LogError(message, ex);
                GetSession().DataFeedEngineMessages.InsertFromText(message);
                success = false;
            }
        }
        return success;
    }

    public void StartDailyFeeds(KeyedEntryMap entries)
    {
        foreach (KeyValuePair<DataFeedGroupKey, DataFeedQueue> entry in entries.GetEntriesByKey())
        {
            if (entry.Value.IsPaused())
            {
                continue;
            }
            // Daily feeds are the historical-type standby plugins, which are initialized rather
            // than started.
            if (!entry.Value.IsManual
                && entry.Value.GetStandby().DataFeedPluginInfo.DataFeedPluginType == UpdateMode.EventDriven
                && entry.Value.GetStandby().DataFeedPluginInfo.DataFeedDataType == DataFeedDataType.Historical)
            {
                InitializeDataFeed(entry.Value.GetStandby());
            }
        }
    }

    public bool InitializeDataFeed(PluginInfo plugin)
    {
        bool success = true;
        // Same error handling as StartDataFeed; the cast to DataFeedEventRoot happens in the
        // foreach, outside the try.
        foreach (DataFeedEventRoot dataFeed in plugin.GetDataFeeds())
        {
            try
            {
                dataFeed.Initialize();
            }
            catch (Exception ex)
            {
                string message = string.Format(ResourceStrings.Lookup(-467434363), plugin.DataFeedPluginInfo.Name);
                GetStore().LogError(message, ex);
                GetSession().DataFeedEngineMessages.InsertFromText(message);
                success = false;
            }
        }
        return success;
    }

    public bool ProcessDataFeed(PluginInfo plugin)
    {
        bool success = true;
        foreach (DataFeedBase dataFeed in plugin.GetDataFeeds())
        {
            try
            {
                // The plugin's data type picks the action: historical feeds are initialized again,
                // any other type is reset as intraday. These casts sit inside the try, so a feed
                // of the wrong type is logged as a failure and the remaining feeds still run.
                if (plugin.DataFeedPluginInfo.DataFeedDataType == DataFeedDataType.Historical)
                {
                    ((DataFeedEventRoot)dataFeed).Initialize();
                }
                else
                {
                    ((IntradayDataFeedBase)dataFeed).Reset();
                }
            }
            catch (Exception ex)
            {
                // Shares its message with InitializeDataFeed, whichever action failed.
                string message = string.Format(ResourceStrings.Lookup(-467434363), plugin.DataFeedPluginInfo.Name);
                GetStore().LogError(message, ex);
                GetSession().DataFeedEngineMessages.InsertFromText(message);
                success = false;
            }
        }
        return success;
    }
}
