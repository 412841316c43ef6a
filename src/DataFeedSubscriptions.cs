/*
 * Keeps the engine session's per-ticker map (GetSession().GetTickData()) in line with the user's
 * tickers and serves snapshots of the cached quote data. RemoveStaleTickers picks one of two
 * collectors by engine mode. Each collector adds a PortfolioContext for tickers not yet in the
 * map, pairing quote sources chosen by ticker type with a ServiceContainer of download options,
 * and returns the set of keys that should stay; every other key is then removed. Download options
 * are layered, with the end-of-day settings always applied first and the up-to-date or open-trade
 * windows added on top. The Load methods find a ticker by name and market or by key, reset loaded
 * quotes where needed, and return a snapshot or an error result.
 */
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core.Data.Downloader;
using PortfolioManager.DataFeed.Core.Data.Request;
using PortfolioManager.DataFeed.Core.Engine.Module;
using PortfolioManager.Settings.User;
using PortfolioManager.Utility.Assert;
using PortfolioManager.Utility.Synchronisation;
using PortfolioManager.Utility.Workflow;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Declares no fields; session, store, object id and view context are all reached through
/// base-class accessors, so every call reads the current shared state.
/// </summary>
public sealed class DataFeedSubscriptions : DispatcherViewModelBase
{
    public DataFeedSubscriptions(System.Windows.Threading.Dispatcher invoker, DataSource dataSource, TypeSafeObjectID<UserObject> userID, IDataFeedEngine engine)
        : base(invoker, dataSource, userID, engine)
    {
    }

    #region Private Methods

    /// <summary>
    /// Turns on the session, cache and database options and gives cache and database a window from
    /// the configured number of years before now up to DateTime.MaxValue. For example, a setting of
    /// 5 makes both windows start five years before the current UTC time. DateTime.AddYears throws
    /// ArgumentOutOfRangeException if the result falls outside the DateTime range.
    /// </summary>
    private static void ApplyEndOfDayDownloadOptions(ServiceContainer downloadOptions)
    {
        // Read once so the cache and database windows get exactly the same start.
        var utcDateTime = DateTime.UtcNow;

        downloadOptions.GetSession().SetFlag(true);
        downloadOptions.GetCache().SetFlag(true);

        downloadOptions.GetCache().SelectDates(new[] { utcDateTime.AddYears(-AppSettingsStore.Instance.UserDataFeedSettings.MaximumNumberOfYearsOfEndOfDayDataToDownload), DateTime.MaxValue });

        downloadOptions.GetDatabase().SetFlag(true);
        downloadOptions.GetDatabase().SelectDates(new[] { utcDateTime.AddYears(-AppSettingsStore.Instance.UserDataFeedSettings.MaximumNumberOfYearsOfEndOfDayDataToDownload), DateTime.MaxValue });
    }

    /// <summary>
    /// Only the end-of-day layer is applied; in Smart mode this container is given to tickers that
    /// come from neither an open trade nor a currency conversion map.
    /// </summary>
    private static ServiceContainer CreateDefaultDownloadOptions() // Default download options
    {
        var downloadOptions = new ServiceContainer();

        ApplyEndOfDayDownloadOptions(downloadOptions);

        return downloadOptions;
    }

    /// <summary>
    /// Applies the end-of-day layer first, then adds two day-based windows that stay open to
    /// DateTime.MaxValue. For example, with realtime days 3 and tick days 1, the logger window
    /// starts three days before now and the configuration window one day before now.
    /// </summary>
    private static void ApplyUpToDateDownloadOptions(ServiceContainer downloadOptions)
    {
        var utcDateTime = DateTime.UtcNow;

        var realtimeFromDateTime = utcDateTime.AddDays(-AppSettingsStore.Instance.UserDataFeedSettings.MaximumNumberOfDaysOfRealtimeDataToDownload);
        var tickFromDateTime = utcDateTime.AddDays(-AppSettingsStore.Instance.UserDataFeedSettings.MaximumNumberOfDaysOfTickDataToDownload);

        ApplyEndOfDayDownloadOptions(downloadOptions);

        downloadOptions.GetLogger().SetFlag(true);
        downloadOptions.GetLogger().SelectDates(new[] { realtimeFromDateTime, DateTime.MaxValue });

        downloadOptions.GetConfiguration().SetFlag(true);
        downloadOptions.GetConfiguration().SelectDates(new[] { tickFromDateTime, DateTime.MaxValue });
    }

    /// <summary>
    /// Given to currency pairs in Smart mode and to every listed ticker in Normal mode.
    /// </summary>
    private static ServiceContainer CreateUpToDateDownloadOptions() // Engine up to date download options
    {
        var downloadOptions = new ServiceContainer();

        ApplyUpToDateDownloadOptions(downloadOptions);

        return downloadOptions;
    }

    /// <summary>
    /// Like the up-to-date layer, but the windows are tied to the trade's own transaction times.
    /// Each date goes through MathHelpers.Clamp together with the window start and the current
    /// time.
    /// </summary>
    private static void ApplyOpenTradeDownloadOptions(ServiceContainer downloadOptions, OpenTradeBaseObject openTradeBaseObject)
    {
        var utcDateTime = DateTime.UtcNow;

        var realtimeFromDateTime = utcDateTime.AddDays(-AppSettingsStore.Instance.UserDataFeedSettings.MaximumNumberOfDaysOfRealtimeDataToDownload);
        var tickFromDateTime = utcDateTime.AddDays(-AppSettingsStore.Instance.UserDataFeedSettings.MaximumNumberOfDaysOfTickDataToDownload);

        ApplyEndOfDayDownloadOptions(downloadOptions);

        // A trade with no sales gets open-ended logger and configuration windows, each starting
        // from its clamped transaction time.
        if (openTradeBaseObject.CurrentOpenTradeQuantityObject.SoldStatus == OpenTradeSoldStatus.None)
        {
            downloadOptions.GetConfiguration().SetFlag(true);
            downloadOptions.GetConfiguration().SelectDates(new[] { MathHelpers.Clamp(tickFromDateTime, utcDateTime, openTradeBaseObject.TransactionDateTime), DateTime.MaxValue });

            downloadOptions.GetLogger().SetFlag(true);
            downloadOptions.GetLogger().SelectDates(new[] { MathHelpers.Clamp(realtimeFromDateTime, utcDateTime, openTradeBaseObject.TransactionDateTime), DateTime.MaxValue });
        }
        else
        {
            // Once any quantity is sold, the logger gets single dates instead of a from/to pair:
            // one for the opening transaction and one for each close. Flags are not changed in
            // this branch and configuration is left alone, so both keep whatever the container
            // already holds.
            downloadOptions.GetLogger().SelectDates(new[] { MathHelpers.Clamp(realtimeFromDateTime, utcDateTime, openTradeBaseObject.TransactionDateTime) });

            // Walks every quantity object and each of its closes, so a trade with two closes adds
            // three single dates in total.
            foreach (var optimisationKey in openTradeBaseObject.OpenTradeQuantityObjects)
            {
                foreach (var closeTradeQuantityObject in optimisationKey.CloseTradeQuantityObjects)
                {
                    downloadOptions.GetLogger().SelectDates(new[] { MathHelpers.Clamp(realtimeFromDateTime, utcDateTime, closeTradeQuantityObject.CloseTradeBaseObject.TransactionDateTime) });
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh container, so nothing from an earlier layout carries over.
    /// </summary>
    private static ServiceContainer CreateOpenTradeDownloadOptions(OpenTradeBaseObject openTradeBaseObject)
    {
        var downloadOptions = new ServiceContainer();

        ApplyOpenTradeDownloadOptions(downloadOptions, openTradeBaseObject);

        return downloadOptions;
    }

    /// <summary>
    /// Picks the quote-source type from the ticker's runtime type: stock, currency pair or futures.
    /// Any other type throws, and the message carries the type name.
    /// </summary>
    private static TickerQuoteSourcesBase CreateQuoteSources(DataSource dataFeedPluginManager, TickerBaseObject tickerBaseObject)
    {
        if (tickerBaseObject is StockTickerObject stockTickerObject)
        {
            return new TickerDividendsModel(dataFeedPluginManager, stockTickerObject);
        }
        else if (tickerBaseObject is CurrencyPairTickerObject currencyPairTickerObject)
        {
            return new CurrencyPairTickerViewModel(dataFeedPluginManager, currencyPairTickerObject);
        }
        else if (tickerBaseObject is FuturesTickerObject futuresTickerObject)
        {
            return new FuturesTickerPage(dataFeedPluginManager, futuresTickerObject);
        }

        throw new Exception("Found tickerBaseObject that has a non-supported type: " + tickerBaseObject.GetType());
    }

    /// <summary>
    /// The ticker set depends on the engine mode. Smart keeps tickers from open trades, currency
    /// conversion maps and the ticker list. Normal keeps only the ticker list. Any ticker missing
    /// from that set is dropped. Any other mode throws.
    /// </summary>
    public void RemoveStaleTickers()
    {
        // Read on every call, so a changed mode takes effect on the next call.
        var dataFeedEngineModeType = AppSettingsStore.Instance.UserDataFeedSettings.DataFeedEngineModeType;

        HashSet<TickerKey> tickerKeySet;

        if (dataFeedEngineModeType == DataFeedEngineModeType.Smart)
        {
            tickerKeySet = CollectRecorderTickers();
        }
        else if (dataFeedEngineModeType == DataFeedEngineModeType.Normal)
        {
            tickerKeySet = CollectNormalTickers();
        }
        else
        {
            throw new InvalidEnumException(dataFeedEngineModeType, ResourceStrings.Lookup(-467404076));
        }

        // The set difference is copied into an array first, so removals do not run while the key
        // sequence is being enumerated.
        foreach (var tickerKey in GetSession().GetTickData().Keys.Except(tickerKeySet).ToArray())
        {
            // A key that can no longer be removed is only logged, and the loop goes on with the
            // remaining keys.
            if (!GetSession().GetTickData().TryRemove(tickerKey, out var temp))
            {
                GetStore().LogError(ResourceStrings.Lookup(-467404045), ResourceStrings.Lookup(-467404099), ResourceStrings.Lookup(-467404076), 168);
            }
        }
    }

    /// <summary>
    /// Works in three passes: open trades, then currency conversion maps, then the ticker list.
    /// Order matters. The later passes use GetOrAdd, so a ticker that also has an open trade keeps
    /// the open-trade layout set in the first pass.
    /// </summary>
    private HashSet<TickerKey> CollectRecorderTickers()
    {
        var result = new HashSet<TickerKey>();
        var userDataHolder = new UserDataHolder(GetObjectId(), false, false);

        var openTradeBaseObjectReadOnlyCustomBindingList = userDataHolder.GetEvents().GetAllOpenTrades().DatabaseModelObjectCollection;

        // Loads each trade's ticker, its quantity objects, their closes and the close trades up
        // front. The loop and ApplyOpenTradeDownloadOptions read all of these.
        PrefetchExtensions.PrefetchCollection<OpenTradeBaseObject>(userDataHolder.GetSession().CreateUnitOfWork(), openTradeBaseObjectReadOnlyCustomBindingList, openTrade => openTrade.TickerBaseObject, openTrade => openTrade.OpenTradeQuantityObjects, openTrade => openTrade.OpenTradeQuantityObjects.Reduce().CloseTradeQuantityObjects, openTrade => openTrade.OpenTradeQuantityObjects.Reduce().CloseTradeQuantityObjects.Reduce().CloseTradeBaseObject);

        foreach (var openTradeBaseObject in openTradeBaseObjectReadOnlyCustomBindingList)
        {
            var tickerKey = (TickerKey)openTradeBaseObject.TickerBaseObject;

            // AddOrUpdate, not GetOrAdd: the first trade of a ticker in this pass replaces the
            // layout left from an earlier pass, so changes in sold status or window settings reach
            // it; later trades of the same ticker add their options to it. Currency and plain
            // tickers below keep the options they were created with.
            GetSession().GetTickData().AddOrUpdate(tickerKey, key =>
            {
                // The new context is keyed to the ticker's market, cast to a MarketObjectId.
                var portfolioContext = new PortfolioContext((MarketObjectId)openTradeBaseObject.TickerBaseObject.MarketObject);
                portfolioContext.SetSelection(CreateQuoteSources(GetViewContext(), openTradeBaseObject.TickerBaseObject));
                portfolioContext.SetLayout(CreateOpenTradeDownloadOptions(openTradeBaseObject));

                return portfolioContext;
            }, (key, portfolioContext) =>
            {
                // result doubles as the set of keys already seen in this pass. That only works
                // because result.Add runs after AddOrUpdate; moving it earlier would make the
                // first trade merge into the stale layout.
                if (result.Contains(key))
                {
                    ApplyOpenTradeDownloadOptions(portfolioContext.GetLayout(), openTradeBaseObject);
                }
                else
                {
                    portfolioContext.SetLayout(CreateOpenTradeDownloadOptions(openTradeBaseObject));
                }

                return portfolioContext;
            });

            result.Add(tickerKey);
        }

        var currencyConversionMapObjectReadOnlyCustomBindingList = userDataHolder.GetCurrencyConversionMapsDao().GetCurrencyMaps().DatabaseModelObjectCollection;

        PrefetchExtensions.PrefetchCollection<CurrencyConversionMapObject>(userDataHolder.GetSession().CreateUnitOfWork(), currencyConversionMapObjectReadOnlyCustomBindingList, currencyConversionMap => currencyConversionMap.CurrencyPairTickerObject);

        foreach (var currencyConversionMapObject in currencyConversionMapObjectReadOnlyCustomBindingList)
        {
            var currencyPairTickerObject = currencyConversionMapObject.CurrencyPairTickerObject;
            var tickerKey = (TickerKey)currencyPairTickerObject;

            // An existing entry is left unchanged, including one just created or refreshed by the
            // open-trade pass.
            GetSession().GetTickData().GetOrAdd(tickerKey, key =>
            {
                var portfolioContext = new PortfolioContext((MarketObjectId)currencyPairTickerObject.MarketObject);
                portfolioContext.SetSelection(CreateQuoteSources(GetViewContext(), currencyPairTickerObject));
                portfolioContext.SetLayout(CreateUpToDateDownloadOptions());

                return portfolioContext;
            });

            result.Add(tickerKey);
        }

        foreach (var tickerBaseObject in userDataHolder.GetTickerCache().GetTickers().DatabaseModelObjectCollection)
        {
            var tickerKey = (TickerKey)tickerBaseObject;

            // Plain tickers that are not yet in the map get only the end-of-day options.
            GetSession().GetTickData().GetOrAdd(tickerKey, key =>
            {
                var portfolioContext = new PortfolioContext((MarketObjectId)tickerBaseObject.MarketObject);
                portfolioContext.SetSelection(CreateQuoteSources(GetViewContext(), tickerBaseObject));
                portfolioContext.SetLayout(CreateDefaultDownloadOptions());

                return portfolioContext;
            });

            result.Add(tickerKey);
        }

        return result;
    }

    /// <summary>
    /// Normal mode keeps only the ticker list and gives new entries the up-to-date options. Entries
    /// already in the map keep their old layout, because GetOrAdd does not replace them.
    /// </summary>
    private HashSet<TickerKey> CollectNormalTickers()
    {
        var result = new HashSet<TickerKey>();
        var userDataHolder = new UserDataHolder(GetObjectId(), false, false);

        foreach (var tickerBaseObject in userDataHolder.GetTickerCache().GetTickers().DatabaseModelObjectCollection)
        {
            var tickerKey = (TickerKey)tickerBaseObject;

            GetSession().GetTickData().GetOrAdd(tickerKey, key =>
            {
                var portfolioContext = new PortfolioContext((MarketObjectId)tickerBaseObject.MarketObject);
                portfolioContext.SetSelection(CreateQuoteSources(GetViewContext(), tickerBaseObject));
                portfolioContext.SetLayout(CreateUpToDateDownloadOptions());

                return portfolioContext;
            });

            result.Add(tickerKey);
        }

        return result;
    }

    /// <summary>
    /// Resolves name and market to a key inside a short-lived unit of work, which the using block
    /// disposes on both returns. It then defers to the cached lookup.
    /// </summary>
    public Result<LazyProviderBase> LoadTickerData(string ticker, string marketName)
    {
        using (var uow = new UnitOfWork())
        {
            if (TickerCache.TryGetTickerKey(uow, false, ticker, marketName, out var tickerKey))
            {
                return LoadCachedTickerData(tickerKey);
            }

            return CreateTickerNotFoundError(ticker, marketName); // Either ticker or market doesn't exist in DB
        }
    }

    /// <summary>
    /// Same resolution as LoadTickerData, but the requested range decides which quote series are
    /// reset.
    /// </summary>
    public Result<LazyProviderBase> LoadTickerDataInRange(string ticker, string marketName, IDateRange utcDateTime)
    {
        using (var uow = new UnitOfWork())
        {
            if (TickerCache.TryGetTickerKey(uow, false, ticker, marketName, out var tickerKey))
            {
                return LoadCachedTickerDataInRange(tickerKey, utcDateTime);
            }

            return CreateTickerNotFoundError(ticker, marketName); // Either ticker or market doesn't exist in DB
        }
    }

    /// <summary>
    /// Resets the loaded quotes of all three series before the snapshot is taken. A key that is
    /// absent from the map gives an error carrying the key's Oid.
    /// </summary>
    public Result<LazyProviderBase> LoadCachedTickerData(TickerKey tickerKey)
    {
        if (GetSession().GetTickData().TryGetValue(tickerKey, out var dataFeedEngineTickerData))
        {
            dataFeedEngineTickerData.GetSelection().GetEndOfDayQuotes().ResetLoadedQuotes();
            dataFeedEngineTickerData.GetSelection().GetRealtimeQuotes().ResetLoadedQuotes();
            dataFeedEngineTickerData.GetSelection().GetTickQuotes().ResetLoadedQuotes();

            return new Result<LazyProviderBase>(dataFeedEngineTickerData.GetSelection().CreateSnapshot());
        }

        return CreateTickerNotFoundError(tickerKey); // The dataFeedEngineTickerData might have been removed because of time out or other stuff, re downloading needed
    }

    /// <summary>
    /// Handles each of the three series in turn. The series is reset when the request leaves less
    /// time uncovered by its first range than by its second, or when the second range is not valid.
    /// For example, a request for days 1–10 against a first range of days 1–10 (0 uncovered) and a
    /// second range of days 3–10 (2 days uncovered) gives 0 &lt; 2, so it resets.
    /// </summary>
    public Result<LazyProviderBase> LoadCachedTickerDataInRange(TickerKey tickerKey, IDateRange utcDateTime)
    {
        if (GetSession().GetTickData().TryGetValue(tickerKey, out var dataFeedEngineTickerData))
        {
            var dataFeedEngineTickerDownloadData = dataFeedEngineTickerData.GetSelection().GetEndOfDayQuotes().GetSpanBounds();

            // The variable names say realtime, but these bounds come from the end-of-day series.
            var timeElapsedRealtimeRequestedMarketSpan = GetUncoveredTimeSpan(utcDateTime, dataFeedEngineTickerDownloadData.FirstRange());
            var timeElapsedRealtimeDataLastObtainedMarketSpan = GetUncoveredTimeSpan(utcDateTime, dataFeedEngineTickerDownloadData.SecondRange());

            // GetUncoveredTimeSpan returns zero for an invalid range, so the explicit IsValid
            // check is what triggers a reset when the second range is invalid.
            if (timeElapsedRealtimeRequestedMarketSpan < timeElapsedRealtimeDataLastObtainedMarketSpan ||
                !dataFeedEngineTickerDownloadData.SecondRange().IsValid(false)) // Already requested something older then the data inside or penning already => invalidate
            {
                dataFeedEngineTickerData.GetSelection().GetEndOfDayQuotes().ResetLoadedQuotes();
            }

            dataFeedEngineTickerDownloadData = dataFeedEngineTickerData.GetSelection().GetRealtimeQuotes().GetSpanBounds();

            // The names say tick, but these bounds come from the realtime series.
            var timeElapsedTickRequestedMarketSpan = GetUncoveredTimeSpan(utcDateTime, dataFeedEngineTickerDownloadData.FirstRange());
            var timeElapsedTickDataLastObtainedMarketSpan = GetUncoveredTimeSpan(utcDateTime, dataFeedEngineTickerDownloadData.SecondRange());

            if (timeElapsedTickRequestedMarketSpan < timeElapsedTickDataLastObtainedMarketSpan ||
                !dataFeedEngineTickerDownloadData.SecondRange().IsValid(false)) // Already requested something older then the data inside or penning already => invalidate
            {
                dataFeedEngineTickerData.GetSelection().GetRealtimeQuotes().ResetLoadedQuotes();
            }

            dataFeedEngineTickerDownloadData = dataFeedEngineTickerData.GetSelection().GetTickQuotes().GetSpanBounds();

            // The names say market, but these bounds come from the tick series.
            var timeElapsedMarketRequestedMarketSpan = GetUncoveredTimeSpan(utcDateTime, dataFeedEngineTickerDownloadData.FirstRange());
            var timeElapsedMarketDataLastObtainedMarketSpan = GetUncoveredTimeSpan(utcDateTime, dataFeedEngineTickerDownloadData.SecondRange());

            if (timeElapsedMarketRequestedMarketSpan < timeElapsedMarketDataLastObtainedMarketSpan ||
            !dataFeedEngineTickerDownloadData.SecondRange().IsValid(false)) // Already requested something older then the data inside or penning already => invalidate
            {
                dataFeedEngineTickerData.GetSelection().GetTickQuotes().ResetLoadedQuotes();
            }

            return new Result<LazyProviderBase>(dataFeedEngineTickerData.GetSelection().CreateSnapshot());
        }
        else
        {
            return CreateTickerNotFoundError(tickerKey); // The dataFeedEngineTickerData might have been removed because of time out or other stuff, re downloading needed
        }
    }

    /// <summary>
    /// Formats the ticker and market names into the looked-up message.
    /// </summary>
    private static Result<LazyProviderBase> CreateTickerNotFoundError(string ticker, string marketName)
    {
        return new ErrorResult(string.Format(ResourceStrings.Lookup(-467404249), ticker, marketName));
    }

    private static Result<LazyProviderBase> CreateTickerNotFoundError(TickerKey tickerKey)
    {
        return new ErrorResult(string.Format(ResourceStrings.Lookup(-467403800), tickerKey.Oid));
    }

    /// <summary>
    /// Adds up the part of the requested range that lies before the current start and the part
    /// after the current end. For example, a request for days 1–10 against current data for days
    /// 3–8 gives 2 + 2 = 4 days. It returns zero if either range fails its IsValid check.
    /// </summary>
    private static TimeSpan GetUncoveredTimeSpan(IDateRange utcDateTimeBeingRequested, IDateRange utcDateTimeCurrentData)
    {
        var result = new TimeSpan();

        if (!utcDateTimeBeingRequested.IsValid(true) || !utcDateTimeCurrentData.IsValid(false))
        {
            return result;
        }

        // The lifted comparison is false when either start is null, so .Value is only read when
        // both starts exist; the end check below works the same way.
        if (utcDateTimeCurrentData.StartDate > utcDateTimeBeingRequested.StartDate)
        {
            result = result.Add(utcDateTimeCurrentData.StartDate.Value - utcDateTimeBeingRequested.StartDate.Value);
        }

        if (utcDateTimeCurrentData.EndDate < utcDateTimeBeingRequested.EndDate)
        {
            result = result.Add(utcDateTimeBeingRequested.EndDate.Value - utcDateTimeCurrentData.EndDate.Value);
        }

        return result;
    }

    #endregion Private Methods
}
