/*
 * Keeps, for each feed group key, the work that scans the session's tickers for one market and
 * puts price queries on the session's shared pending-update queue. StartFeed picks a builder by
 * feed type. End-of-day, ticker-info and dividend feeds become plain actions that run on demand.
 * Realtime and tick feeds become timer callbacks, wrapped in a TimerScheduler unless the feed is
 * manual. Every query is registered with its state holder through Enter just before it is
 * enqueued. Once Dispose has run, each public method except Dispose throws
 * ObjectDisposedException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DatabaseModel;

/// <summary>
/// A class containing information about a collection of DataFeed background tasks.
/// </summary>
public sealed class DataFeedScheduler : DispatcherViewModelBase, IDisposable
{
    /// <summary>
    /// Set only by Dispose(bool) and checked by ThrowIfDisposed, which every other public method
    /// calls first.
    /// </summary>
    private bool disposed;
    /// <summary>
    /// Holds one entry per started feed key, of any type, and RunStartAction runs it. For realtime
    /// and tick feeds the entry calls the callback with true, so an on-demand run takes the forced
    /// path.
    /// </summary>
    private readonly Dictionary<DataFeedGroupKey, Action> actions;
    /// <summary>
    /// Holds only realtime and tick feeds that are not manual; the pause and resume methods act on
    /// nothing else.
    /// </summary>
    private readonly Dictionary<DataFeedGroupKey, TimerScheduler> timers;
    /// <summary>
    /// Holds only end-of-day, ticker-info and dividend feeds that are not manual. A key is never in
    /// both this map and timers, which is why StopFeed only looks here when no timer exists.
    /// </summary>
    private readonly Dictionary<DataFeedGroupKey, Action> automaticActions;

    //==========================================================================================
    /// <param name="invoker">The <see cref="Dispatcher"/> where the background work is invoked.</param>
    /// <param name="dataSource">The data source.</param>
    /// <param name="userID">The user ID.</param>
    /// <param name="engine">The data feed engine which holds the tickers and the pending updates.</param>
    public DataFeedScheduler(Dispatcher invoker, DataSource dataSource, TypeSafeObjectID<UserObject> userID, IDataFeedEngine engine)
        : base(invoker, dataSource, userID, engine)
    {
        timers = new Dictionary<DataFeedGroupKey, TimerScheduler>();
        automaticActions = new Dictionary<DataFeedGroupKey, Action>();
        actions = new Dictionary<DataFeedGroupKey, Action>();
    }

    /// <summary>
    /// The closure captures the live tickers dictionary and queue, so tickers are filtered each
    /// time the action runs, not when StartFeed builds it.
    /// </summary>
    private static Action CreateEndOfDayAction(DataFeedGroupKey feedKey, MarketObjectId marketKey,
        IReadOnlyDictionary<TickerKey, PortfolioContext> tickers, ConcurrentQueue<PriceQuery> queue)
    {
        return delegate //End of day
        {
            var marketTickers = tickers.Where(entry =>
                entry.Value.GetOwner() == marketKey);
            foreach (var ticker in marketTickers)
            {
                var ranges = ticker.Value.GetSelection().GetEndOfDayQuotes().GetRanges();
                var filter = ticker.Value.GetLayout().GetDatabase();
                // A ticker is skipped when its flag is unset, when the filter already overlaps the
                // first range, or when its state holder refuses to proceed; only tickers that pass
                // all three checks are split.
                if (!filter.IsFlagSet() || filter.Overlaps(ranges.FirstRange()) || !filter.GetStateHolder().CanProceed())
                {
                    continue;
                }

                var idle = true;
                // Each valid piece becomes its own query. For example, if Split yields three
                // pieces and one lacks an end date, two queries are queued and Enter is called
                // twice.
                foreach (var range in filter.Split(ranges.FirstRange()))
                {
                    // Only a range with both ends set is queued; any other range is passed over
                    // without a query.
                    if (!range.IsValid(true))
                    {
                        continue;
                    }
                    EnqueueEndOfDay(feedKey, queue, filter, ticker.Key, range);
                    idle = false;
                }
                // When no range was queued for this ticker, the state holder is marked blocked.
                // This is the only outcome for a ticker that got past the checks but queued
                // nothing.
                if (idle)
                {
                    filter.GetStateHolder().IsBlocked();
                }
            }
        };
    }

    /// <summary>
    /// Reading StartDate.Value and EndDate.Value relies on callers passing only ranges that passed
    /// IsValid(true). Enter runs before Enqueue, so the holder has counted the query before it
    /// appears on the shared queue.
    /// </summary>
    private static void EnqueueEndOfDay(DataFeedGroupKey feedKey, ConcurrentQueue<PriceQuery> queue, DateRangeFilter filter,
        TickerKey tickerKey, IDateRange range)
    {
        var query = PriceQuery.CreateForSpan(feedKey, tickerKey, filter.GetStateHolder(), range.StartDate.Value, range.EndDate.Value);
        filter.GetStateHolder().Enter();
        queue.Enqueue(query);
    }

    /// <summary>
    /// Ticker-info queries carry no date range: each ticker of the market whose session flag is set
    /// and whose holder can proceed gets exactly one query. Unlike the other builders, this one has
    /// no blocking step.
    /// </summary>
    private static Action CreateTickerInfoAction(DataFeedGroupKey feedKey, MarketObjectId marketKey,
        IReadOnlyDictionary<TickerKey, PortfolioContext> tickers, ConcurrentQueue<PriceQuery> queue)
    {
        return delegate //TickerInfoData
        {
            var marketTickers = tickers.Where(entry =>
                entry.Value.GetOwner() == marketKey);
            foreach (var ticker in marketTickers)
            {
                var container = ticker.Value.GetLayout();
                if (!container.GetSession().IsFlagSet() || !container.GetSession().GetStateHolder().CanProceed())
                {
                    continue;
                }
                var query = PriceQuery.Create(feedKey, ticker.Key, container.GetSession().GetStateHolder());
                container.GetSession().GetStateHolder().Enter();
                queue.Enqueue(query);
            }
        };
    }

    /// <summary>
    /// Only tickers whose selection is a TickerDividendsModel are considered; any other ticker of
    /// the market is passed over without a query.
    /// </summary>
    private static Action CreateDividendAction(DataFeedGroupKey feedKey, MarketObjectId marketKey,
        IReadOnlyDictionary<TickerKey, PortfolioContext> tickers, ConcurrentQueue<PriceQuery> queue)
    {
        return delegate //HistoricalDividend
        {
            var marketTickers = tickers.Where(entry =>
                entry.Value.GetOwner() == marketKey);
            foreach (var ticker in marketTickers)
            {
                if (!(ticker.Value.GetSelection() is TickerDividendsModel dividends))
                {
                    continue;
                }

                var sources = dividends.HistoricalDividends.GetRanges();
                var rules = ticker.Value.GetLayout().GetCache();
                // The checks mirror the end-of-day action, except that the cache rules skip a
                // ticker whose first period is already valid.
                if (!rules.IsFlagSet() || rules.IsValidPeriod(sources.GetFirst()) || !rules.GetStateHolder().CanProceed())
                {
                    continue;
                }

                var idle = true;
                foreach (var range in rules.SplitPeriod(sources.GetFirst()))
                {
                    if (!range.IsValid(true))
                    {
                        continue;
                    }
                    EnqueueDividend(feedKey, queue, rules, ticker.Key, range);
                    idle = false;
                }
                // As in the end-of-day action, a ticker that passed the checks but queued no range
                // has IsBlocked called on its state holder.
                if (idle)
                {
                    rules.GetStateHolder().IsBlocked();
                }
            }
        };
    }

    /// <summary>
    /// This is the dividend counterpart of EnqueueEndOfDay. It builds the query with CreateForRange
    /// and keeps the same Enter-before-Enqueue order.
    /// </summary>
    private static void EnqueueDividend(DataFeedGroupKey feedKey, ConcurrentQueue<PriceQuery> queue, DateRangeRules rules,
        TickerKey tickerKey, IDateRange range)
    {
        var query = PriceQuery.CreateForRange(feedKey, tickerKey, rules.GetStateHolder(), range.StartDate.Value, range.EndDate.Value);
        rules.GetStateHolder().Enter();
        queue.Enqueue(query);
    }

    /// <summary>
    /// Returned as a TimerCallback so TimerScheduler can invoke it with its state object; the
    /// on-demand entry in actions passes true instead.
    /// </summary>
    private static TimerCallback CreateRealtimeCallback(DataFeedGroupKey feedKey, MarketObjectId marketKey,
        IReadOnlyDictionary<TickerKey, PortfolioContext> tickers, ConcurrentQueue<PriceQuery> queue)
    {
        return state =>       // Real-Time Data
        {
            var forced = IsForced(state);
            var marketTickers = tickers.Where(entry =>
                entry.Value.GetOwner() == marketKey);
            foreach (var ticker in marketTickers)
            {
                var ranges = ticker.Value.GetSelection().GetRealtimeQuotes().GetRanges();
                var splitter = ticker.Value.GetLayout().GetLogger();
                if (!splitter.IsFlagSet() || splitter.Overlaps(ranges.FirstRange()) || !splitter.GetStateHolder().CanProceed())
                {
                    continue;
                }

                var idle = true;
                // A run that is not forced and whose holder's total count is above zero queues at
                // most one range, the one TryGetBefore finds. Otherwise every valid piece from
                // SplitRange is queued. For example, a timer run with count 2 queues at most one
                // query, while a forced run with the same count queues all pieces.
                if (!forced && splitter.GetStateHolder().GetTotalCount() > 0)
                {
                    if (splitter.TryGetBefore(ranges.FirstRange(), out var previous) && previous.IsValid(true))
                    {
                        EnqueueRealtime(feedKey, queue, splitter, ticker.Key, previous);
                        idle = false;
                    }
                }
                else
                {
                    foreach (var range in splitter.SplitRange(ranges.FirstRange()))
                    {
                        if (!range.IsValid(true))
                        {
                            continue;
                        }
                        EnqueueRealtime(feedKey, queue, splitter, ticker.Key, range);
                        idle = false;
                    }
                }
                // Idle also stays true when TryGetBefore fails or returns a range without both
                // ends, so that case also ends in IsBlocked.
                if (idle)
                {
                    splitter.GetStateHolder().IsBlocked();
                }
            }
        };
    }

    /// <summary>
    /// This is the realtime counterpart of the other enqueue helpers. It builds the query with
    /// CreateForInterval and still calls Enter before Enqueue.
    /// </summary>
    private static void EnqueueRealtime(DataFeedGroupKey feedKey, ConcurrentQueue<PriceQuery> queue, PeriodSplitter splitter,
        TickerKey tickerKey, IDateRange range)
    {
        var query = PriceQuery.CreateForInterval(feedKey, tickerKey, splitter.GetStateHolder(), range.StartDate.Value, range.EndDate.Value);
        splitter.GetStateHolder().Enter();
        queue.Enqueue(query);
    }

    /// <summary>
    /// Mirrors the realtime callback but reads tick quotes and the layout configuration. It uses
    /// TryGetLeading for the incremental case and Difference for the full case.
    /// </summary>
    private static TimerCallback CreateTickCallback(DataFeedGroupKey feedKey, MarketObjectId marketKey,
        IReadOnlyDictionary<TickerKey, PortfolioContext> tickers, ConcurrentQueue<PriceQuery> queue)
    {
        return state =>       // Tick Data
        {
            var forced = IsForced(state);
            var marketTickers = tickers.Where(entry =>
                entry.Value.GetOwner() == marketKey);
            foreach (var ticker in marketTickers)
            {
                var ranges = ticker.Value.GetSelection().GetTickQuotes().GetRanges();
                var periods = ticker.Value.GetLayout().GetConfiguration();
                if (!periods.IsFlagSet() || periods.Overlaps(ranges.FirstRange()) || !periods.GetStateHolder().CanProceed())
                {
                    continue;
                }

                var idle = true;
                // Same branching as in the realtime callback: only a forced run, or a holder with
                // a zero total count, queues every piece of the difference.
                if (!forced && periods.GetStateHolder().GetTotalCount() > 0)
                {
                    if (periods.TryGetLeading(ranges.FirstRange(), out var leading) && leading.IsValid(true))
                    {
                        EnqueueTick(feedKey, queue, periods, ticker.Key, leading);
                        idle = false;
                    }
                }
                else
                {
                    foreach (var range in periods.Difference(ranges.FirstRange()))
                    {
                        if (!range.IsValid(true))
                        {
                            continue;
                        }
                        EnqueueTick(feedKey, queue, periods, ticker.Key, range);
                        idle = false;
                    }
                }
                if (idle)
                {
                    periods.GetStateHolder().IsBlocked();
                }
            }
        };
    }

    /// <summary>
    /// Builds the query with CreateForWindow; the order of Enter and Enqueue matches the other
    /// helpers.
    /// </summary>
    private static void EnqueueTick(DataFeedGroupKey feedKey, ConcurrentQueue<PriceQuery> queue, PeriodRange periods,
        TickerKey tickerKey, IDateRange range)
    {
        var query = PriceQuery.CreateForWindow(feedKey, tickerKey, periods.GetStateHolder(), range.StartDate.Value, range.EndDate.Value);
        periods.GetStateHolder().Enter();
        queue.Enqueue(query);
    }

    /// <summary>
    /// Only a boxed true counts as forced; null, false or a value of any other type yields false.
    /// </summary>
    private static bool IsForced(object state) => state is bool forced && forced;

    private void AddTimer(DataFeedGroupKey feedKey, IDataFeedSettings settings, TimerCallback callback)
    {
        // The setting is in seconds and the scheduler takes milliseconds, so for example 15
        // becomes 15000.
        var interval = settings.CommonSettings.UpdateIntervalInSeconds * 1000;
        var market = settings.CommonSettings.MarketInfo;
        var timer = new TimerScheduler(callback, false, interval, market.TimeZoneInfo, market.MarketTradingHours);
        // Stored by feed key so StopFeed, PauseFeed and ResumeFeed can find it later.
        timers[feedKey] = timer;
    }

    /// <summary>
    /// Does nothing for a key already in actions, so starting a feed twice never builds a second
    /// timer. StopFeed must run first for new settings to apply. An unknown feed type throws before
    /// anything is stored.
    /// </summary>
    public void StartFeed(DataFeedGroupKey feedKey, PluginInfo plugin)
    {
        ThrowIfDisposed();
        if (!actions.ContainsKey(feedKey))
        {
            switch (plugin.DataFeedPluginInfo.ExactDataFeedType)
            {
                case ExactDataFeedType.EndOfDay:
                    // The tick data dictionary and pending-update queue are fetched once here and
                    // captured by the closure for the life of the feed.
                    var endOfDay = CreateEndOfDayAction(feedKey, plugin.DataFeedSettings.CommonSettings.MarketInfo.MarketKey,
                        GetSession().GetTickData(), GetSession().GetPendingUpdates());
                    if (!plugin.DataFeedSettings.CommonSettings.IsManual)
                    {
                        automaticActions[feedKey] = endOfDay;
                    }
                    actions[feedKey] = endOfDay;
                    break;

                case ExactDataFeedType.Realtime:
                    var realtime = CreateRealtimeCallback(feedKey, plugin.DataFeedSettings.CommonSettings.MarketInfo.MarketKey,
                        GetSession().GetTickData(), GetSession().GetPendingUpdates());
                    if (!plugin.DataFeedSettings.CommonSettings.IsManual)
                    {
                        AddTimer(feedKey, plugin.DataFeedSettings, realtime);
                    }
                    // The wrapper passes true so that RunStartAction forces a full request even
                    // when the holder already has a count.
                    actions[feedKey] = () => realtime(true);
                    break;

                case ExactDataFeedType.Tick:
                    var tick = CreateTickCallback(feedKey, plugin.DataFeedSettings.CommonSettings.MarketInfo.MarketKey,
                        GetSession().GetTickData(), GetSession().GetPendingUpdates());
                    if (!plugin.DataFeedSettings.CommonSettings.IsManual)
                    {
                        AddTimer(feedKey, plugin.DataFeedSettings, tick);
                    }
                    actions[feedKey] = () => tick(true);
                    break;

                case ExactDataFeedType.TickerInfoData:
                    var tickerInfo = CreateTickerInfoAction(feedKey, plugin.DataFeedSettings.CommonSettings.MarketInfo.MarketKey,
                        GetSession().GetTickData(), GetSession().GetPendingUpdates());
                    if (!plugin.DataFeedSettings.CommonSettings.IsManual)
                    {
                        automaticActions[feedKey] = tickerInfo;
                    }
                    actions[feedKey] = tickerInfo;
                    break;

                case ExactDataFeedType.HistoricalDividend:
                    var dividend = CreateDividendAction(feedKey, plugin.DataFeedSettings.CommonSettings.MarketInfo.MarketKey,
                        GetSession().GetTickData(), GetSession().GetPendingUpdates());
                    if (!plugin.DataFeedSettings.CommonSettings.IsManual)
                    {
                        automaticActions[feedKey] = dividend;
                    }
                    actions[feedKey] = dividend;
                    break;

                default:
                    throw new InvalidEnumException(plugin.DataFeedPluginInfo.ExactDataFeedType, ResourceStrings.Lookup(-467434427));
            }
        }
    }

    /// <summary>
    /// Iterates every entry of the map, skipping paused ones. Feeds already started are left alone,
    /// because StartFeed ignores known keys.
    /// </summary>
    public void StartFeeds(KeyedEntryMap entries)
    {
        ThrowIfDisposed();
        foreach (var entry in entries.GetEntriesByKey())
        {
            if (entry.Value.IsPaused())
            {
                continue;
            }

            // Only polled (standard) plugins are started here; event-driven ones push their data.
            // Paused entries are skipped before this check.
            if (entry.Value.GetStandby().DataFeedPluginInfo.DataFeedPluginType == UpdateMode.Standard)
            {
                StartFeed(entry.Key, entry.Value.GetStandby());
            }
        }
    }

    /// <summary>
    /// Disposes every timer before clearing all three maps. Afterwards RunStartAction logs an error
    /// for any key until that feed is started again.
    /// </summary>
    public void StopAll()
    {
        ThrowIfDisposed();
        foreach (var timer in timers.Values)
        {
            timer.Dispose();
        }
        timers.Clear();
        automaticActions.Clear();
        actions.Clear();
    }

    /// <summary>
    /// An unknown key changes nothing and logs nothing. A timer-driven key is not in
    /// automaticActions, so only the else branch needs to remove from it.
    /// </summary>
    public void StopFeed(DataFeedGroupKey feedKey)
    {
        ThrowIfDisposed();
        if (timers.TryGetValue(feedKey, out var timer))
        {
            timer.Dispose();
            timers.Remove(feedKey);
        }
        else
        {
            automaticActions.Remove(feedKey);
        }
        actions.Remove(feedKey);
    }

    /// <summary>
    /// Only timer-driven feeds are affected; action-based feeds have no schedule to resume.
    /// </summary>
    public void ResumeAll()
    {
        ThrowIfDisposed();
        foreach (var timer in timers.Values)
        {
            timer.Resume();
        }
    }

    /// <summary>
    /// Only timer-driven feeds are affected; action-based feeds keep running whenever they are
    /// invoked.
    /// </summary>
    public void PauseAll()
    {
        ThrowIfDisposed();
        foreach (var timer in timers.Values)
        {
            timer.Pause();
        }
    }

    /// <summary>
    /// Runs only the non-manual, non-timer feeds, one after another on the calling thread. Manual
    /// feeds and realtime or tick feeds are not run here.
    /// </summary>
    public void RunManualActions()
    {
        ThrowIfDisposed();
        foreach (var action in automaticActions.Values)
        {
            action();
        }
    }

    /// <summary>
    /// Works for any started feed, including manual ones. A missing key is logged through the store
    /// instead of throwing.
    /// </summary>
    public void RunStartAction(DataFeedGroupKey feedKey)
    {
        ThrowIfDisposed();
        if (actions.TryGetValue(feedKey, out var action))
        {
            action();
        }
        else
        {
            var message = string.Format(ResourceStrings.Lookup(-467434483), feedKey);
            GetStore().LogError(message, ResourceStrings.Lookup(-467434046), ResourceStrings.Lookup(-467433817), 554);
        }

    }

    /// <summary>
    /// Returns false and logs an error for any key without a timer. That includes manual realtime
    /// or tick feeds and every action-based feed.
    /// </summary>
    public bool PauseFeed(DataFeedGroupKey feedKey)
    {
        ThrowIfDisposed();
        if (timers.TryGetValue(feedKey, out var timer))
        {
            timer.Pause();
            return true;
        }
        var message = string.Format(ResourceStrings.Lookup(-467434174), feedKey);
        GetStore().LogError(message, ResourceStrings.Lookup(-467434046), ResourceStrings.Lookup(-467433672), 571);
        return false;
    }

    /// <summary>
    /// Same lookup and error path as PauseFeed, but it resumes the timer.
    /// </summary>
    public bool ResumeFeed(DataFeedGroupKey feedKey)
    {
        ThrowIfDisposed();
        if (timers.TryGetValue(feedKey, out var timer))
        {
            timer.Resume();
            return true;
        }
        var message = string.Format(ResourceStrings.Lookup(-467434174), feedKey);
        GetStore().LogError(message, ResourceStrings.Lookup(-467434046), ResourceStrings.Lookup(-467434247), 589);
        return false;
    }

    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
    }

    /// <summary>
    /// Suppressing finalization follows the standard dispose pattern; the class declares no
    /// finalizer of its own.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A second call does nothing because disposed is already set. The maps are not cleared, but
    /// ThrowIfDisposed stops any further use of them.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                foreach (var timer in timers.Values)
                {
                    timer.Dispose();
                }
            }
            disposed = true;
        }
    }
}
