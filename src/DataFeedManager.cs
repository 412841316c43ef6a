/*
 * Keeps one user's data-feed configuration and pairs each stored DataFeedObject row with the
 * plugin that implements it. Plugin types are found by reflection in the executing assembly and
 * kept only if DataFeedRegistry has them registered. Each ActiveDataFeed joins a stored row, its
 * DataFeedPluginInfo and a settings object filled from that row. Every collection is a
 * DeferredValue, so no query or scan runs until first read. The active list reads the row
 * collection and the ID dictionary, and the dictionary reads the full plugin list. Add, update,
 * remove and move operations write each row and mirror its priority into the matching
 * ActiveDataFeed settings before refreshing the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo;
using PortfolioManager.Controller;
using PortfolioManager.Core;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DatabaseModel;
using Views;

/// <summary>
/// Priorities are scoped to groups of rows that share ExactDataFeedType, market and IsManual.
/// Normalization and moves keep the numbers in each group running 1..n, and the row and its
/// ActiveDataFeed settings always get the same value.
/// </summary>
public sealed class DataFeedManager : DataSourceBase
{
    /// <summary>
    /// Keyed by DataFeedPluginInfo.ID and looked up with DataFeedObject.DataFeedID when active
    /// feeds are built.
    /// </summary>
    private readonly DeferredValue<Dictionary<string, DataFeedPluginInfo>> _dataFeedPluginsInfoToId;
    /// <summary>
    /// Every registered plugin, retired ones included, in the order the reflection scan returned
    /// them.
    /// </summary>
    private readonly DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>> _dataFeedPluginsInfo;
    /// <summary>
    /// Built once as a separate collection through AddRange. Later changes to the full list are not
    /// reflected here.
    /// </summary>
    private readonly DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>> _nonRetiredDataFeedPluginsInfo;
    private readonly DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>> _standardDataFeedPluginsInfo;
    private readonly DeferredValue<ObservableRangeCollection<ActiveDataFeed>> _activeDataFeeds;
    /// <summary>
    /// Holds only the rows whose UserObject is the user given to the constructor.
    /// </summary>
    private readonly DeferredValue<IObjectCollection<DataFeedObject>> _dataFeedObjects;
    private readonly LogFileNameFormatter _logger = new LogFileNameFormatter();

    /// <summary>
    /// Only installs the lazy factories. The order of assignment does not matter because each
    /// lambda reads the other fields only when its Value is first requested. The constructor also
    /// subscribes to ReloadDataFeeds through the base class.
    /// </summary>
    public DataFeedManager(IDataSession unitOfWork, bool nestedUnitOfWork, UserObject userObject) : base(unitOfWork, nestedUnitOfWork)
    {
        _dataFeedObjects = GetDatabaseModelObjectCollection(unitOfWork, userObject);
        _dataFeedPluginsInfo = GetDataFeedPluginsInfo();
        _nonRetiredDataFeedPluginsInfo = GetNonRetiredDataFeedPluginsInfo();
        _standardDataFeedPluginsInfo = GetStandardDataFeedPluginsInfo();
        _dataFeedPluginsInfoToId = new DeferredValue<Dictionary<string, DataFeedPluginInfo>>(GetPluginsInfoDictionary);
        _activeDataFeeds = GetActiveDataFeeds();

        SubscribeReload(Views.MessageType.ReloadDataFeeds);
    }

    private ILogSink GetLogger()
    {
        return _logger;
    }

    private IObjectCollection<DataFeedObject> GetDataFeedObjects()
    {
        return _dataFeedObjects.Value;
    }

    private DeferredValue<IObjectCollection<DataFeedObject>> GetDatabaseModelObjectCollection(IDataSession dataSession, UserObject userObject)
    {
        // The object factory, the user filter, the registration and the watch all run once, on
        // first access to _dataFeedObjects.Value.
        return new DeferredValue<IObjectCollection<DataFeedObject>>(() =>
        {
            // Registered for DataFeedObject so that objects made through this collection get the
            // user. The user is translated into the creating session by GetObjectInSession,
            // because an XPO object is bound to a single session.
            var objectFactory = new ObjectFactory<DataFeedObject>((session, args) =>
            {
                var dataFeedObject = new DataFeedObject(session)
                {
                    UserObject = GetObjectInSession(session, userObject)
                };

                return dataFeedObject;
            });

            var collection = dataSession.GetCollection<DataFeedObject>(session =>
            {
                var queryForDatabaseModelObjects = new XPQuery<DataFeedObject>(session);

                // The user is resolved into the query's own session before the comparison, so the
                // filter compares objects from the same session.
                return queryForDatabaseModelObjects
                    .TransformExpression(obj => obj.UserObject == GetObjectInSession(session, userObject));
            });

            collection.RegisterCollection(typeof(DataFeedObject), objectFactory);

            // The collection is tied to the same ReloadDataFeeds message the manager subscribes
            // to.
            WatchCollection(collection, new[] { Views.MessageType.ReloadDataFeeds });

            return collection;
        });
    }

    /// <summary>
    /// Static because it depends only on the executing assembly and the registry, not on the user
    /// or the session.
    /// </summary>
    private static DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>> GetDataFeedPluginsInfo()
    {
        return new DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>>(() =>
        {
            var list = new ObservableRangeCollection<DataFeedPluginInfo>();
            var dataFeeds = ReflectionExtensions.GetTypesAssignableTo(Assembly.GetExecutingAssembly(), typeof(DataFeedBase));

            foreach (var dataFeedImplementation in dataFeeds)
            {
                // A type that derives from DataFeedBase but is not registered is skipped without
                // any log entry.
                if (!DataFeedRegistry.GetRegistry().IsRegistered(dataFeedImplementation))
                {
                    continue;
                }

                var dataFeedPluginType = new DataFeedPluginInfo(dataFeedImplementation);

                list.Add(dataFeedPluginType);
            }

            return list;
        });
    }

    private DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>> GetNonRetiredDataFeedPluginsInfo()
    {
        // Retired plugins stay in AllPluginInfos so that stored rows that reference them can still
        // be matched by ID. They are left out of this list only.
        return new DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>>(() => {
            var ret = new ObservableRangeCollection<DataFeedPluginInfo>();
            ret.AddRange(AllPluginInfos().Where(n => !n.IsRetired));
            return ret;
        });
    }

    /// <summary>
    /// Standard plugins are the polled ones (update mode Standard) that are not retired.
    /// </summary>
    private DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>> GetStandardDataFeedPluginsInfo() {
        return new DeferredValue<ObservableRangeCollection<DataFeedPluginInfo>>(() => {
            var ret = new ObservableRangeCollection<DataFeedPluginInfo>();
            ret.AddRange(AllPluginInfos().Where(n => n.DataFeedPluginType == UpdateMode.Standard && !n.IsRetired));
            return ret;
        });
    }

    private DeferredValue<ObservableRangeCollection<ActiveDataFeed>> GetActiveDataFeeds()
    {
        return new DeferredValue<ObservableRangeCollection<ActiveDataFeed>>(() =>
        {
            var list = new ObservableRangeCollection<ActiveDataFeed>();

            SetActiveDataFeedsCollection(list);

            return list;
        });
    }

    /// <summary>
    /// Fills the list passed in, so Refresh can clear and refill the same instance. For each stored
    /// row, a known DataFeedID produces fresh settings from the plugin's settings factory, filled
    /// from the row and wrapped in an ActiveDataFeed. A row with an unknown ID produces no
    /// ActiveDataFeed.
    /// </summary>
    private void SetActiveDataFeedsCollection(ObservableRangeCollection<ActiveDataFeed> list)
    {
        // The rows are copied with ToList because the loop body calls Add on this collection and
        // refreshes the session. Copying first keeps the enumeration independent of those changes.
        foreach (var dbModelObject in _dataFeedObjects.Value.DatabaseModelObjectCollection.ToList())
        {
            if (_dataFeedPluginsInfoToId.Value.TryGetValue(dbModelObject.DataFeedID, out var dataFeedPluginInfo))
            {
                // Each active feed gets its own new settings instance, so editing one feed's
                // settings cannot affect another feed of the same plugin.
                var setting = DataFeedReflectionHelper.InvokeSettingsFactory(dataFeedPluginInfo.Type);

                SetSettings(GetDataSession(), dbModelObject, setting);

                var activeDataFeed = new ActiveDataFeed(dbModelObject.TypeSafeDataFeedObjectID, dataFeedPluginInfo, setting);
                list.Add(activeDataFeed);
            }
            else
            {
                _dataFeedObjects.Value.Add(dbModelObject);
            }

            GetDataSession().Refresh();
        }
    }

    /// <summary>
    /// Copies the common values from the row field by field. Plugin-specific values then follow the
    /// settings mode: Custom takes the raw CustomSettings of the row, and Simple loads values
    /// through a PluginSettingsEditor bound to the row. Any other mode throws, with the mode
    /// appended to the looked-up message.
    /// </summary>
    private static void SetSettings(IDataSession unitOfWork, DataFeedObject dbModelObject, IDataFeedSettings setting)
    {
        setting.CommonSettings.MarketInfo = new MarketInfo(dbModelObject.MarketObject);
        setting.CommonSettings.Priority = dbModelObject.Priority;
        setting.CommonSettings.DisableWhenMaxErrorsReached = dbModelObject.DisableWhenMaxErrorsReached;
        setting.CommonSettings.MaxErrors = dbModelObject.MaxErrors;
        setting.CommonSettings.MaxThreads = dbModelObject.MaxThreads;
        setting.CommonSettings.UpdateIntervalInSeconds = dbModelObject.UpdateIntervalInSeconds;
        setting.CommonSettings.IsManual = dbModelObject.IsManual;
        setting.CommonSettings.ThrottleRequests = dbModelObject.ThrottleRequests;
        setting.CommonSettings.MaximumNumberOfRequests = dbModelObject.MaximumNumberOfRequests;
        setting.CommonSettings.ThrottleTimeSpanInSeconds = dbModelObject.ThrottleTimeSpanInSeconds;

        // The wrapper is only used by the Simple branch.
        var wrapper = new DataFeedObjectSettings(dbModelObject);
        if (setting.PluginSettingsType == ExpressionMode.Custom)
        {
            setting.CustomPluginSettings.Settings = dbModelObject.CustomSettings;
        }
        else if (setting.PluginSettingsType == ExpressionMode.Simple)
        {
            var objectLoader = new PluginSettingsEditor(unitOfWork, wrapper, false);
            objectLoader.LoadSettings(setting.SimplePluginSettings.Settings);
        }
        else
        {
            throw new Exception(ResourceStrings.Lookup(-467430621) + setting.PluginSettingsType);
        }
    }

    /// <summary>
    /// The first call to any of these accessors triggers the deferred build of the value it
    /// returns, and of whatever that build reads.
    /// </summary>
    public Dictionary<string, DataFeedPluginInfo> PluginInfosById()
    {
        return _dataFeedPluginsInfoToId.Value;
    }

    public ObservableRangeCollection<DataFeedPluginInfo> AllPluginInfos()
    {
        return _dataFeedPluginsInfo.Value;
    }

    public ObservableRangeCollection<DataFeedPluginInfo> NonRetiredPluginInfos()
    {
        return _nonRetiredDataFeedPluginsInfo.Value;
    }

    public ObservableRangeCollection<DataFeedPluginInfo> StandardPluginInfos()
    {
        return _standardDataFeedPluginsInfo.Value;
    }

    /// <summary>
    /// The first read builds the list from the stored rows. Later reads return the same instance,
    /// which Refresh rebuilds in place.
    /// </summary>
    public ObservableRangeCollection<ActiveDataFeed> ActiveDataFeeds
    {
        get
        {
            return _activeDataFeeds.Value;
        }
    }

    /// <summary>
    /// ToDictionary throws ArgumentException if two registered plugins report the same ID, so
    /// plugin IDs must be unique.
    /// </summary>
    private Dictionary<string, DataFeedPluginInfo> GetPluginsInfoDictionary()
    {
        var pluginsInfo = _dataFeedPluginsInfo.Value;

        var plugInToIdDictionary = pluginsInfo.ToDictionary(dataFeedPlugInType => dataFeedPlugInType.ID);

        return plugInToIdDictionary;
    }

    /// <summary>
    /// Returns the highest priority in the row's group plus one, or 1 if the group is empty. For
    /// example, existing priorities 1, 2 and 4 give 5. Because it uses the maximum, a gap left in
    /// the numbering is not filled.
    /// </summary>
    private int GetNextDataFeedPriority(ExactDataFeedType exactDataFeedType, MarketObject marketObject, bool isManual)
    {
        var dataFeedsSamePriority = _dataFeedObjects.Value.DatabaseModelObjectCollection
            .Where((dfo) => dfo.ExactDataFeedType == exactDataFeedType && dfo.MarketObject == marketObject && dfo.IsManual == isManual)
            .OrderByDescending((dfo) => dfo.Priority)
            .ToList();

        if (CollectionHelpers.HasItems(dataFeedsSamePriority))
        {
            return dataFeedsSamePriority.First().Priority + 1;
        }

        return 1;
    }

    /// <summary>
    /// Renumbers each group to 1, 2, 3 and so on, in the current priority order. For example, 2, 5
    /// and 9 become 1, 2 and 3. Only rows that have a matching ActiveDataFeed take part, because of
    /// the inner join; other rows keep their values.
    /// </summary>
    private void NormalizeDataFeedsPriorityInMarketTypeAndExactDataFeedType()
    {
        var dataFeeds = _dataFeedObjects.Value.DatabaseModelObjectCollection;
        var activeDataFeeds = ActiveDataFeeds;
        var dataFeedObjectIDSelector = new Func<DataFeedObject, TypeSafeObjectID<DataFeedObject>>(a => a.TypeSafeDataFeedObjectID);
        var activeDataFeedDataFeedObjectIDSelector = new Func<ActiveDataFeed, TypeSafeObjectID<DataFeedObject>>(a => a.DataFeedObjectID);
        // An inner join on the DataFeedObject ID. The query is deferred and runs in the foreach
        // below, so it sees the collections as they are at that moment.
        var join = dataFeeds.Join(activeDataFeeds, dataFeedObjectIDSelector, activeDataFeedDataFeedObjectIDSelector, (a, b) => new { DataFeedObject = a, ActiveDataFeed = b });
        // Groups by market ID rather than by market object. Every joined row must have a
        // MarketObject, or reading its ID throws.
        var groupBy = join.GroupBy(o => new { o.DataFeedObject.ExactDataFeedType, o.DataFeedObject.MarketObject.TypeSafeMarketObjectID, o.DataFeedObject.IsManual });
        // OrderBy is stable, so rows with equal priorities keep their join order and are numbered
        // in that order.
        var plans = groupBy.Select(g => g.OrderBy(o => o.DataFeedObject.Priority));

        foreach (var plan in plans)
        {
            var priority = 1;

            foreach (var dataFeedObjectandDataFeed in plan)
            {
                // A value is written only when it changes, and the row and its settings are
                // updated together so they stay equal.
                if (dataFeedObjectandDataFeed.DataFeedObject.Priority != priority)
                {
                    dataFeedObjectandDataFeed.DataFeedObject.Priority = priority;
                    dataFeedObjectandDataFeed.ActiveDataFeed.DataFeedSettings.CommonSettings.Priority = priority;
                }

                priority = priority + 1;
            }
        }
    }

    /// <summary>
    /// Swaps the feed's priority with the feed just before it in the same group. For example, with
    /// A=1 and B=2, moving B gives B=1 and A=2. A feed that is already first, or that cannot be
    /// found in the list, leaves everything unchanged.
    /// </summary>
    public void MoveUp(ActiveDataFeed dataFeedSetting)
    {
        // The row is resolved in a new unit of work from the data session. If the lookup fails,
        // the error is logged and the method returns without changes.
        if (!UserDataHolder.TryGetObjectInUnitOfWork<DataFeedObject>(GetDataSession().CreateUnitOfWork(), dataFeedSetting.DataFeedObjectID, out var currentDataFeedObject))
        {
            GetLogger().LogError(ResourceStrings.Lookup(-467431226), ResourceStrings.Lookup(-467431183), ResourceStrings.Lookup(-467431320), 331);
            return;
        }

        // The group is put into an indexed list, sorted by priority, before any priority changes.
        // This fixes the order so the neighbor at i-1 is the one the swap uses.
        var dataFeedObjectandDataFeed = EnumerableExtensions.ToBufferedList(_dataFeedObjects.Value.DatabaseModelObjectCollection
                .Join(ActiveDataFeeds, o => o.TypeSafeDataFeedObjectID, o => o.DataFeedObjectID, (dataFeedObject, dataFeed) => new { dataFeedObject, dataFeed })
                .Where(o => o.dataFeedObject.ExactDataFeedType == currentDataFeedObject.ExactDataFeedType && o.dataFeedObject.MarketObject == currentDataFeedObject.MarketObject && o.dataFeedObject.IsManual == currentDataFeedObject.IsManual)
                .OrderBy(o => o.dataFeedObject.Priority)
                .Select(o => new { DataFeedObject = o.dataFeedObject, ActiveDataFeed = o.dataFeed }));

        for (var i = 0; i < dataFeedObjectandDataFeed.Count; i++)
        {
            var currentObject = dataFeedObjectandDataFeed[i];

            // The check starts at index 1 because the first feed has no previous neighbor.
            if (i > 0 && currentObject.DataFeedObject == currentDataFeedObject)
            {
                var previousObject = dataFeedObjectandDataFeed[i - 1];

                // The previous priority is held here because the neighbor's value is overwritten
                // on the next line.
                var tmpPriority = previousObject.DataFeedObject.Priority;

                previousObject.DataFeedObject.Priority = currentDataFeedObject.Priority;
                previousObject.ActiveDataFeed.DataFeedSettings.CommonSettings.Priority = currentDataFeedObject.Priority;

                currentObject.DataFeedObject.Priority = tmpPriority;
                currentObject.ActiveDataFeed.DataFeedSettings.CommonSettings.Priority = tmpPriority;

                // Refreshes the collection's session after both rows and both settings have been
                // updated.
                _dataFeedObjects.Value.GetSession().Refresh();

                // Stops after the first match, so at most one swap happens per call.
                break;
            }
        }
    }

    /// <summary>
    /// Mirrors MoveUp by swapping with the next feed in the same group. For example, with A=1 and
    /// B=2, moving A gives A=2 and B=1. A feed that is already last does nothing.
    /// </summary>
    public void MoveDown(ActiveDataFeed dataFeedSetting)
    {
        if (!UserDataHolder.TryGetObjectInUnitOfWork<DataFeedObject>(GetDataSession().CreateUnitOfWork(), dataFeedSetting.DataFeedObjectID, out var currentDataFeedObject))
        {
            GetLogger().LogError(ResourceStrings.Lookup(-467431226), ResourceStrings.Lookup(-467431183), ResourceStrings.Lookup(-467431309), 372);
            return;
        }

        var dataFeedObjectandDataFeed = EnumerableExtensions.ToBufferedList(_dataFeedObjects.Value.DatabaseModelObjectCollection
                .Join(ActiveDataFeeds, o => o.TypeSafeDataFeedObjectID, o => o.DataFeedObjectID, (dataFeedObject, dataFeed) => new { dataFeedObject, dataFeed })
                .Where(o => o.dataFeedObject.ExactDataFeedType == currentDataFeedObject.ExactDataFeedType && o.dataFeedObject.MarketObject == currentDataFeedObject.MarketObject && o.dataFeedObject.IsManual == currentDataFeedObject.IsManual)
                .OrderBy(o => o.dataFeedObject.Priority)
                .Select(o => new { DataFeedObject = o.dataFeedObject, ActiveDataFeed = o.dataFeed }));

        // The loop stops at Count - 1 so that i + 1 is always a valid index. The last feed is
        // therefore never matched.
        for (var i = 0; i < dataFeedObjectandDataFeed.Count - 1; i++)
        {
            var currentObject = dataFeedObjectandDataFeed[i];

            if (currentObject.DataFeedObject == currentDataFeedObject)
            {
                var nextObject = dataFeedObjectandDataFeed[i + 1];

                var tmpPriority = nextObject.DataFeedObject.Priority;

                nextObject.DataFeedObject.Priority = currentDataFeedObject.Priority;
                nextObject.ActiveDataFeed.DataFeedSettings.CommonSettings.Priority = currentDataFeedObject.Priority;

                currentObject.DataFeedObject.Priority = tmpPriority;
                currentObject.ActiveDataFeed.DataFeedSettings.CommonSettings.Priority = tmpPriority;

                _dataFeedObjects.Value.GetSession().Refresh();

                break;
            }
        }
    }

    /// <summary>
    /// Creates a row for the plugin and the given settings, then appends a matching ActiveDataFeed.
    /// If the market key cannot be resolved in a new unit of work, the error is logged and nothing
    /// is added.
    /// </summary>
    public void AddDataFeed(DataFeedPluginInfo dataFeedInfo, IDataFeedSettings dataFeedSettings)
    {
        if (!UserDataHolder.TryGetObjectInUnitOfWork<MarketObject>(GetDataSession().CreateUnitOfWork(), dataFeedSettings.CommonSettings.MarketInfo.MarketKey, out var marketObject))
        {
            GetLogger().LogError(ResourceStrings.Lookup(-467431398), ResourceStrings.Lookup(-467431183), ResourceStrings.Lookup(-467430975), 413);
            return;
        }

        // The computed priority is written back into the caller's settings object. That same
        // object is later held by the new ActiveDataFeed, so the settings and the row agree.
        dataFeedSettings.CommonSettings.Priority = GetNextDataFeedPriority(dataFeedInfo.ExactDataFeedType, marketObject, dataFeedSettings.CommonSettings.IsManual);

        // Called with no keys, which yields a new DataFeedObject from this user's collection.
        var newDataFeed = _dataFeedObjects.Value.GetByKeys<DataFeedObject>(Array.Empty<object>());
        newDataFeed.ExactDataFeedType = dataFeedInfo.ExactDataFeedType;
        newDataFeed.DataFeedID = dataFeedInfo.ID;
        newDataFeed.Name = dataFeedInfo.Name;
        newDataFeed.Version = dataFeedInfo.Version;
        newDataFeed.Author = dataFeedInfo.Author;
        newDataFeed.MarketObject = marketObject;
        newDataFeed.DisableWhenMaxErrorsReached = dataFeedSettings.CommonSettings.DisableWhenMaxErrorsReached;
        newDataFeed.MaxErrors = dataFeedSettings.CommonSettings.MaxErrors;
        newDataFeed.MaxThreads = dataFeedSettings.CommonSettings.MaxThreads;
        newDataFeed.UpdateIntervalInSeconds = dataFeedSettings.CommonSettings.UpdateIntervalInSeconds;
        newDataFeed.IsManual = dataFeedSettings.CommonSettings.IsManual;
        newDataFeed.ThrottleRequests = dataFeedSettings.CommonSettings.ThrottleRequests;
        newDataFeed.MaximumNumberOfRequests = dataFeedSettings.CommonSettings.MaximumNumberOfRequests;
        newDataFeed.ThrottleTimeSpanInSeconds = dataFeedSettings.CommonSettings.ThrottleTimeSpanInSeconds;
        newDataFeed.Priority = dataFeedSettings.CommonSettings.Priority;

        GetDataSession().Refresh();

        // Plugin-specific values are saved from SimplePluginSettings through an editor bound to
        // the new row. The row's fields are already set by this point.
        var wrapper = new DataFeedObjectSettings(newDataFeed);
        var objectLoader = new PluginSettingsEditor(GetDataSession(), wrapper, false);
        objectLoader.SaveSettings(dataFeedSettings.SimplePluginSettings.Settings);
        objectLoader.GetDataSession().Refresh();

        var activeDataFeed = new ActiveDataFeed(newDataFeed.TypeSafeDataFeedObjectID, dataFeedInfo, dataFeedSettings);
        ActiveDataFeeds.Add(activeDataFeed);
    }

    /// <summary>
    /// Copies plugin identity and common settings from the ActiveDataFeed onto its stored row.
    /// Priority is not copied here; it changes only through moves and normalization. The method
    /// stops after logging if either the row or the market cannot be resolved.
    /// </summary>
    public void UpdateDataFeed(ActiveDataFeed dataFeedSetting)
    {
        if (!UserDataHolder.TryGetObjectInUnitOfWork<DataFeedObject>(GetDataSession().CreateUnitOfWork(), dataFeedSetting.DataFeedObjectID, out var dataFeedObject))
        {
            GetLogger().LogError(ResourceStrings.Lookup(-467431226), ResourceStrings.Lookup(-467431183), ResourceStrings.Lookup(-467430948), 466);
            return;
        }

        if (!UserDataHolder.TryGetObjectInUnitOfWork<MarketObject>(GetDataSession().CreateUnitOfWork(), dataFeedSetting.DataFeedSettings.CommonSettings.MarketInfo.MarketKey, out var marketObject))
        {
            GetLogger().LogError(ResourceStrings.Lookup(-467431398), ResourceStrings.Lookup(-467431183), ResourceStrings.Lookup(-467430948), 473);
            return;
        }

        dataFeedObject.ExactDataFeedType = dataFeedSetting.DataFeedPluginInfo.ExactDataFeedType;
        dataFeedObject.DataFeedID = dataFeedSetting.DataFeedPluginInfo.ID;
        dataFeedObject.Name = dataFeedSetting.DataFeedPluginInfo.Name;
        dataFeedObject.Version = dataFeedSetting.DataFeedPluginInfo.Version;
        dataFeedObject.Author = dataFeedSetting.DataFeedPluginInfo.Author;
        dataFeedObject.MarketObject = marketObject;
        dataFeedObject.DisableWhenMaxErrorsReached = dataFeedSetting.DataFeedSettings.CommonSettings.DisableWhenMaxErrorsReached;
        dataFeedObject.MaxErrors = dataFeedSetting.DataFeedSettings.CommonSettings.MaxErrors;
        dataFeedObject.MaxThreads = dataFeedSetting.DataFeedSettings.CommonSettings.MaxThreads;
        dataFeedObject.UpdateIntervalInSeconds = dataFeedSetting.DataFeedSettings.CommonSettings.UpdateIntervalInSeconds;
        dataFeedObject.IsManual = dataFeedSetting.DataFeedSettings.CommonSettings.IsManual;
        dataFeedObject.ThrottleRequests = dataFeedSetting.DataFeedSettings.CommonSettings.ThrottleRequests;
        dataFeedObject.MaximumNumberOfRequests = dataFeedSetting.DataFeedSettings.CommonSettings.MaximumNumberOfRequests;
        dataFeedObject.ThrottleTimeSpanInSeconds = dataFeedSetting.DataFeedSettings.CommonSettings.ThrottleTimeSpanInSeconds;

        // Runs after the copy because changing the market or IsManual can move the row into
        // another group. Both the old and the new group are renumbered.
        NormalizeDataFeedsPriorityInMarketTypeAndExactDataFeedType();

        var wrapper = new DataFeedObjectSettings(dataFeedObject);
        var objectLoader = new PluginSettingsEditor(GetDataSession(), wrapper, false);
        objectLoader.SaveSettings(dataFeedSetting.DataFeedSettings.SimplePluginSettings.Settings);

        // Publishes the message that this manager and its watched collection subscribed to.
        MessageManager.GetInstance().Publish(Views.MessageType.ReloadDataFeeds);

        GetDataSession().Refresh();
    }

    /// <summary>
    /// Deletes the stored row and its plugin settings, then drops the ActiveDataFeed. If the row
    /// cannot be resolved, the error is logged and nothing changes.
    /// </summary>
    public void RemoveDataFeed(ActiveDataFeed dataFeedSetting)
    {
        if (!UserDataHolder.TryGetObjectInUnitOfWork<DataFeedObject>(GetDataSession().CreateUnitOfWork(), dataFeedSetting.DataFeedObjectID, out var dataFeedObject))
        {
            GetLogger().LogError(ResourceStrings.Lookup(-467430935), ResourceStrings.Lookup(-467431183), ResourceStrings.Lookup(-467431016), 518);
            return;
        }

        // Remove runs before normalization, so renumbering sees the collection as it is after the
        // removal.
        _dataFeedObjects.Value.Remove(dataFeedObject);

        NormalizeDataFeedsPriorityInMarketTypeAndExactDataFeedType();

        var wrapper = new DataFeedObjectSettings(dataFeedObject);
        var objectLoader = new PluginSettingsEditor(GetDataSession(), wrapper, false);
        // The wrapper still refers to the removed row, which lets the editor find the settings
        // stored for it.
        objectLoader.RemoveSettings();

        _dataFeedObjects.Value.GetSession().Refresh();

        // The caller's ActiveDataFeed instance is the one removed from the list.
        ActiveDataFeeds.Remove(dataFeedSetting);
    }

    /// <summary>
    /// Only values that have already been created are refreshed, so a refresh never forces a lazy
    /// load. The plugin info lists and the ID dictionary are not rebuilt.
    /// </summary>
    public override void Refresh()
    {
        if (_dataFeedObjects.IsValueCreated())
        {
            _dataFeedObjects.Value.Refresh();
        }

        if (_activeDataFeeds.IsValueCreated())
        {
            // The list is cleared and refilled in place rather than replaced, so anything holding
            // this collection instance sees the new contents.
            ActiveDataFeeds.Clear();
            SetActiveDataFeedsCollection(ActiveDataFeeds);
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
