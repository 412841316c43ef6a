/*
 * Downloads market data for tickers through pooled plugin instances, driven by two timers. The
 * request timer drains a queue of price queries: for each query it checks whether the plugin group
 * is blocked, applies throttling, takes an idle plugin instance and starts a task that fetches
 * data, stores it on the ticker's data and publishes a ticker reload message. The command timer
 * drains a separate queue of management commands. Those commands come from application reload
 * messages and the QueueMark methods, and are applied while downloads are stopped. Initialize,
 * Start, Stop and command processing share one lock gate, and group status changes are mirrored
 * into observable info objects on the dispatcher thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core.Engine;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using Views;

/// <summary>
/// Owns the ticker data, both work queues, the download task list and three helper services, each
/// of which is handed this engine when constructed.
/// </summary>
public sealed class DataFeedEngine: TrackingScopeProvider, IDataFeedEngine, IDisposable {
	#region Dispose Required Code

	/// <summary>
	/// Set once by Dispose5; ThrowIfDisposed checks it in Stop, Initialize, the QueueMark methods
	/// and every reload handler.
	/// </summary>
	private bool _IsDisposed=false;

	/// <summary>
	/// Check this before using an instance of this class. Throws an exception if the instance is already disposed.
	/// </summary>
	protected void ThrowIfDisposed() {
		if(_IsDisposed) {
			throw new ObjectDisposedException(GetType().FullName);
		}
	}

	/// <summary>
	/// IDisposable implementation.
	/// </summary>
	public void Dispose() {
		Dispose5(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// IDisposable implementation.
	/// </summary>
	/// <param name="pDisposeManaged">If true then any owned objects implementing IDisposable will be disposed as well.</param>
	protected void Dispose5(bool pDisposeManaged) {
		// A second call does nothing because the flag is already set; the flag is set even when
		// pDisposeManaged is false.
		if(!_IsDisposed) {
			if(pDisposeManaged) {
				BeginSuspension();

				// The ticker manager and the feed pool are disposed before both timers.
				GetTickerManager().Dispose();
				GetDataFeedPool().Dispose();
				m_DataFeedProcessorTimer.Dispose();
				m_DataFeedEngineCommandProcessorTimer.Dispose();
			}

			_IsDisposed=true;
		}
	}
	#endregion

	#region Fields
	private readonly LogFileNameFormatter m_Log;

	private readonly Dispatcher m_Dispatcher;

	private readonly DataSource m_DataSource;

	private readonly TypeSafeObjectID<UserObject> m_UserId;

	/// <summary>
	/// Keeps track which group info belongs to which datafeed group.
	/// </summary>
	private readonly Dictionary<DataFeedGroupKey, DataFeedGroupInfo> m_DataFeedGroupInfoDictionary;

	/// <summary>
	/// Executes queued data feed requests.
	/// </summary>
	private readonly TimerScheduler m_DataFeedProcessorTimer;

	/// <summary>
	/// Executes commands to manage data feed engine.
	/// </summary>
	private readonly TimerScheduler m_DataFeedEngineCommandProcessorTimer;

	/// <summary>
	/// Starts tasks for data feed requests.
	/// </summary>
	private readonly TaskFactory m_Factory;

	/// <summary>
	/// Download tasks started by the request timer. Guarded by locking the list itself, pruned at
	/// the start of each request tick and waited on by DoStopEngine.
	/// </summary>
	private readonly LinkedList<Task> m_ExecutingDataFeedTasks;

	/// <summary>
	/// Gate shared by Stop, Start, Initialize and the command timer, so command processing never
	/// overlaps a manual start or stop.
	/// </summary>
	private readonly SyncLockRunner m_UpdateExecutor;

	/// <summary>
	/// Set in DoStopEngine and cleared in DoStartEngine; the request tick reads it between queries
	/// to decide whether to bail out.
	/// </summary>
	private bool m_PendingStop=false;

	/// <summary>
	/// Per-ticker data looked up by download tasks and by the push handlers; a ticker missing here
	/// is skipped by both.
	/// </summary>
	private readonly ConcurrentDictionary<TickerKey, PortfolioContext> m_TickerData;

	/// <summary>
	/// Price queries drained by ExecuteDataFeedGiveCommand. Queries are put back on stop, throttle
	/// refusal, no idle instance, or a failed attempt that may still retry.
	/// </summary>
	private readonly ConcurrentQueue<PriceQuery> m_RequestQueue;

	/// <summary>
	/// Engine commands drained by ProcessEngineCommands; filled by the reload handlers and the
	/// QueueMark methods.
	/// </summary>
	private readonly ConcurrentQueue<FeedMessage> m_CommandQueue;

	private readonly RecentItemsHistory m_DataFeedEngineMessages;

	private readonly ProxyList<DataFeedGroupInfo> m_DataFeedGroupInfos;

	private readonly TickerPersistenceService m_TickerManager;

	private readonly DataFeedGroupManager m_DataFeedGroupManager;

	private readonly DataFeedSubscriptions m_RequestManager;

	/// <summary>
	/// The six listeners are created in the constructor but only subscribed in Initialize; each
	/// turns a message into a queued command and does no work itself.
	/// </summary>
	private readonly WeakEventListener<EventArgs> AppClosedTradesReloadedEventHandler;

	private readonly WeakEventListener<EventArgs> AppOpenTradesReloadedEventHandler;

	private readonly WeakEventListener<EventArgs> AppCurrencyConversionMapsReloadedEventHandler;

	private readonly WeakEventListener<EventArgs> AppDataFeedsReloadedEventHandler;

	private readonly WeakEventListener<EventArgs> AppTickersReloadedEventHandler;

	private readonly WeakEventListener<MessageEventArgs> AppTickerDataReloadedEventHandler;

	#endregion

	#region Properties
	public RecentItemsHistory DataFeedEngineMessages {
		get {
			return m_DataFeedEngineMessages;
		}
	}


	public ProxyList<DataFeedGroupInfo> DataFeedGroupInfos {
		get {
			return m_DataFeedGroupInfos;
		}
	}

	#endregion // Properties

	public TickerPersistenceService GetTickerManager() {
		return m_TickerManager;
	}

	public DataFeedGroupManager GetDataFeedPool() {
		return m_DataFeedGroupManager;
	}

	public DataFeedSubscriptions GetDataRequirements() {
		return m_RequestManager;
	}

	#region Constructors
	/// <summary>
	/// All set constructor.
	/// </summary>
	public DataFeedEngine(Dispatcher inDispatcher,
		DataSource inDataSource,
		TypeSafeObjectID<UserObject> userId) {
		// Order is important.
		m_Log=new LogFileNameFormatter();
		m_Dispatcher=inDispatcher;
		m_UserId=userId;
		m_DataSource=inDataSource;
		m_DataFeedGroupInfoDictionary=new Dictionary<DataFeedGroupKey, DataFeedGroupInfo>();
		m_Factory=new TaskFactory();
		m_ExecutingDataFeedTasks=new LinkedList<Task>();
		m_UpdateExecutor=new SyncLockRunner();
		m_PendingStop=false;

		// Runs ExecuteDataFeedGiveCommand on a thread-pool timer at the interval from the
		// developer data feed settings.
		m_DataFeedProcessorTimer=new TimerScheduler(new TimerCallback(ExecuteDataFeedGiveCommand), null, (long)AppSettingsStore.Instance.DeveloperDataFeedSettings.DataFeedCommandExecutionInterval);

		// Check freq of process commands for the engine
		m_DataFeedEngineCommandProcessorTimer=new TimerScheduler(new TimerCallback(delegate(object state) {
			// The gate is only tried when commands are waiting, so an idle tick costs just a queue
			// count.
			if (GetPendingEvents().Count!=0) {
				m_UpdateExecutor.TryRunExclusive(ProcessEngineCommands);
			}
		}), null, (long)AppSettingsStore.Instance.DeveloperDataFeedSettings.DataFeedEngineCommandExecutionInterval);

		m_TickerData=new ConcurrentDictionary<TickerKey, PortfolioContext>();
		m_RequestQueue=new ConcurrentQueue<PriceQuery>();
		m_CommandQueue=new ConcurrentQueue<FeedMessage>();

		m_DataFeedEngineMessages=new RecentItemsHistory();
		m_DataFeedGroupInfos=new ProxyList<DataFeedGroupInfo>();

		m_RequestManager=new DataFeedSubscriptions(m_Dispatcher, m_DataSource, m_UserId, this);
		m_DataFeedGroupManager=new DataFeedGroupManager(m_Dispatcher, m_DataSource, m_UserId, this);
		m_TickerManager=new TickerPersistenceService(m_Dispatcher, m_DataSource, m_UserId, this);

		// Reloads of closed trades, open trades and currency conversion maps all queue the same
		// UpdateDataRequirements command, so several reloads queue several copies, each processed
		// in turn.
		AppClosedTradesReloadedEventHandler=new WeakEventListener<EventArgs>(delegate {
			ThrowIfDisposed();
			FeedMessage dataFeedCommand=FeedMessage.UpdateDataRequirements();
			GetPendingEvents().Enqueue(dataFeedCommand);
		});
		AppOpenTradesReloadedEventHandler=new WeakEventListener<EventArgs>(delegate {
			ThrowIfDisposed();
			FeedMessage dataFeedCommand=FeedMessage.UpdateDataRequirements();
			GetPendingEvents().Enqueue(dataFeedCommand);
		});
		AppCurrencyConversionMapsReloadedEventHandler=new WeakEventListener<EventArgs>(delegate {
			ThrowIfDisposed();
			FeedMessage dataFeedCommand=FeedMessage.UpdateDataRequirements();
			GetPendingEvents().Enqueue(dataFeedCommand);
		});
		AppDataFeedsReloadedEventHandler=new WeakEventListener<EventArgs>(AppDataFeedsReloadedEventHandler_ExactEvent);
		// A tickers reload queues UpdateTickers, which saves and rebuilds state for all tickers.
		AppTickersReloadedEventHandler=new WeakEventListener<EventArgs>(delegate {
			ThrowIfDisposed();
			FeedMessage dataFeedCommand=FeedMessage.UpdateTickers();
			GetPendingEvents().Enqueue(dataFeedCommand);
		});
		AppTickerDataReloadedEventHandler=new WeakEventListener<MessageEventArgs>(delegate(Object sender, MessageEventArgs args) {
			ThrowIfDisposed();
			// The ticker key is rebuilt from the message payload, so the command later saves and
			// marks only that ticker.
			FeedMessage dataFeedCommand=FeedMessage.UpdateTickerData(TickerKey.FromMessageData(args.Data));
			GetPendingEvents().Enqueue(dataFeedCommand);
		});
		DataFeedEngineMessages.InsertFromLegacyText("Constructed Data Feed Engine.");
	}

	/// <summary>
	/// GetTickerData and GetTickData return the same dictionary.
	/// </summary>
	public ConcurrentDictionary<TickerKey, PortfolioContext> GetTickerData() {
		return m_TickerData;
	}

	public ConcurrentDictionary<TickerKey, PortfolioContext> GetTickData() {
		return m_TickerData;
	}

	public ConcurrentQueue<PriceQuery> GetPendingUpdates() {
		return m_RequestQueue;
	}

	public ConcurrentQueue<FeedMessage> GetPendingEvents() {
		return m_CommandQueue;
	}
	#endregion // Constructors

	#region Custom Code

	private void AppDataFeedsReloadedEventHandler_ExactEvent(Object sender, EventArgs args) {
		ThrowIfDisposed();
		FeedMessage dataFeedCommand=FeedMessage.UpdateDataFeeds();
		GetPendingEvents().Enqueue(dataFeedCommand);
	}

	/// <summary>
	/// Rebuilds both the bound list and the key lookup from the pool's current groups. A paused
	/// group starts as Disabled and any other as Enabled. The selected plugin info comes from the
	/// group's standby entry, or null when there is none. It is called only under the gate, from
	/// Initialize and from the UpdateDataFeeds command.
	/// </summary>
	private void PopulateDataFeedGroupInfos() {
		DataFeedGroupInfos.Clear();

		m_DataFeedGroupInfoDictionary.Clear();

		foreach (KeyValuePair<DataFeedGroupKey, DataFeedQueue> keyedDataFeedGroup in GetDataFeedPool().GetDataFeedGroups()) {
			DataFeedGroupInfo dataFeedGroupInfo=new DataFeedGroupInfo(keyedDataFeedGroup.Key)
			 {
				 MarketName=keyedDataFeedGroup.Value.GetMarketInfo().Name,
				 DataFeedDataType=keyedDataFeedGroup.Value.DataFeedDataType,
				 ExactDataFeedType=keyedDataFeedGroup.Value.ExactDataFeedType,
				 DataFeedStatusType=keyedDataFeedGroup.Value.IsPaused()?DataFeedStatusType.Disabled:DataFeedStatusType.Enabled,
				 IsManual=keyedDataFeedGroup.Value.IsManual,
				 SelectedDataFeedPluginInfo=ChainExtensions.SelectOrFallback(keyedDataFeedGroup.Value.GetStandby(), b => b.DataFeedPluginInfo, null)
			 };
			DataFeedGroupInfos.Add(dataFeedGroupInfo);
			m_DataFeedGroupInfoDictionary.Add(keyedDataFeedGroup.Key, dataFeedGroupInfo);
		}
	}

	private void SetGroupPending(DataFeedGroupKey inDataFeedGroupKey) {
		UpdateDataFeedGroupInfos(inDataFeedGroupKey, DataFeedStatusType.Pending);
	}

	private void SetGroupRunning(DataFeedGroupKey inDataFeedGroupKey) {
		UpdateDataFeedGroupInfos(inDataFeedGroupKey, DataFeedStatusType.Running);
	}

	private void SetGroupDisabled(DataFeedGroupKey inDataFeedGroupKey) {
		UpdateDataFeedGroupInfos(inDataFeedGroupKey, DataFeedStatusType.Disabled);
	}

	private void SetGroupEnabled(DataFeedGroupKey inDataFeedGroupKey) {
		UpdateDataFeedGroupInfos(inDataFeedGroupKey, DataFeedStatusType.Enabled);
	}

	/// <summary>
	/// Keys not in the lookup are ignored. The change is posted to the dispatcher at Background
	/// priority, so it lands after this call returns and on the thread that owns the bound list.
	/// The lambda captures the info object found now, so a later rebuild of the lookup does not
	/// redirect it.
	/// </summary>
	private void UpdateDataFeedGroupInfos(DataFeedGroupKey inDataFeedGroupKey, DataFeedStatusType inDataFeedStatusType) {
		if (m_DataFeedGroupInfoDictionary.TryGetValue(inDataFeedGroupKey, out DataFeedGroupInfo dataFeedGroupInfo)) {
			m_Dispatcher.BeginInvoke((Action)(() => dataFeedGroupInfo.DataFeedStatusType=inDataFeedStatusType), DispatcherPriority.Background);
		}
	}

	/// <summary>
	/// Order matters. The pool is stopped and m_PendingStop is set before the request timer
	/// is paused, so a tick that begins then bails out at once. The method then blocks until every
	/// running download task has finished.
	/// </summary>
	private void DoStopEngine() {
		GetDataFeedPool().Stop();
		GetTickerManager().StopTimer();
		m_PendingStop=true;
		m_DataFeedProcessorTimer.Pause();
		Task[] executingTasks;
		// Tasks are copied under the lock and waited on outside it, so the request timer's cleanup
		// is not held up by the wait. An empty copy returns at once. Task.WaitAll throws an
		// AggregateException if a copied task faulted. Exceptions from the plugin call are caught
		// in the wrapper, so only failures outside that try reach here.
		lock (m_ExecutingDataFeedTasks) {
			executingTasks=m_ExecutingDataFeedTasks.ToArray();
		}
		Task.WaitAll(executingTasks);
	}

	/// <summary>
	/// Blocks the caller until every running download finishes, because DoStopEngine waits on them.
	/// </summary>
	public void Stop() {
		ThrowIfDisposed();

		// The command timer is paused before the engine stops, so queued commands wait until
		// the engine starts again.
		using (m_UpdateExecutor.EnterLock()) {
			m_DataFeedEngineCommandProcessorTimer.Pause();
			DoStopEngine();
		}
	}

	/// <summary>
	/// The steps run in reverse of DoStopEngine. The flag is cleared before the request timer
	/// resumes so its first tick is not bailed out.
	/// </summary>
	private void DoStartEngine() {
		m_PendingStop=false;
		m_DataFeedProcessorTimer.Resume();
		GetTickerManager().StartTimer();
		GetDataFeedPool().Start();
	}

	/// <summary>
	/// Mirrors Stop: the engine is started before the command timer resumes, so queued commands run
	/// against a running engine.
	/// </summary>
	public void Start() {
		using (m_UpdateExecutor.EnterLock()) {
			DoStartEngine();
			m_DataFeedEngineCommandProcessorTimer.Resume();
		}
	}

	/// <summary>
	/// Under the gate it drops stale tickers, rebuilds plugin instances, group infos and schedules,
	/// then starts both timers. The reload messages are subscribed only after the gate is released
	/// and the engine is running, so their commands are handled by the already running command
	/// timer.
	/// </summary>
	public void Initialize() {
		ThrowIfDisposed();

		using (m_UpdateExecutor.EnterLock()) {
			GetDataRequirements().RemoveStaleTickers();
			GetDataFeedPool().UpdateDataFeedInstances();
			PopulateDataFeedGroupInfos();
			GetDataFeedPool().UpdateSchedules();
			DoStartEngine();
			m_DataFeedEngineCommandProcessorTimer.Resume();
		}

		MessageManager.GetInstance().Subscribe(m_Dispatcher, Views.MessageType.ReloadClosedTrades, GetSession(), AppClosedTradesReloadedEventHandler, true);
		MessageManager.GetInstance().Subscribe(m_Dispatcher, Views.MessageType.ReloadOpenTrades, GetSession(), AppOpenTradesReloadedEventHandler, true);
		MessageManager.GetInstance().Subscribe(m_Dispatcher, Views.MessageType.ReloadCurrencyConversionMaps, GetSession(), AppCurrencyConversionMapsReloadedEventHandler, true);
		MessageManager.GetInstance().Subscribe(m_Dispatcher, Views.MessageType.ReloadDataFeeds, GetSession(), AppDataFeedsReloadedEventHandler, true);
		MessageManager.GetInstance().Subscribe(m_Dispatcher, Views.MessageType.ReloadTickers, GetSession(), AppTickersReloadedEventHandler, true);
		MessageManager.GetInstance().Subscribe(m_Dispatcher, Views.MessageType.ReloadTickerData, GetSession(), AppTickerDataReloadedEventHandler, true);
	}

	/// <summary>
	/// The group shows Pending at once. The queued EnableDataFeed command later sets it to Enabled
	/// or logs a message, depending on the pool's result.
	/// </summary>
	public void QueueMarkPending(DataFeedGroupKey groupKey) {
		ThrowIfDisposed();

		FeedMessage dataFeedCommand=FeedMessage.EnableDataFeed(groupKey);
		GetPendingEvents().Enqueue(dataFeedCommand);
		SetGroupPending(groupKey);
	}

	/// <summary>
	/// The group shows Running at once; once the command has run, its status becomes Enabled.
	/// </summary>
	public void QueueMarkRunning(DataFeedGroupKey groupKey) {
		ThrowIfDisposed();

		FeedMessage dataFeedCommand=FeedMessage.RunDataFeed(groupKey);
		GetPendingEvents().Enqueue(dataFeedCommand);
		SetGroupRunning(groupKey);
	}

	/// <summary>
	/// Builds the task body shared by all download kinds. The object array must hold the query, the
	/// plugin instance and the plugin info, in that order, as the StartNew calls pass them. After
	/// the attempt the instance is always returned to its pool, whether the ticker was found or
	/// not. If the count starts at 0, failures one to three requeue the query and the fourth marks
	/// the plugin idle and completes the query as failed, so a query runs at most four times.
	/// </summary>
	private Action<Object> ProcessDataFeedActionWrapper(Action<PriceQuery, DataFeedBase, TickerQuoteSourcesBase> action) {
		Action<Object> dataFeedAction=delegate(Object arg) {
			// Process Request
			object[] args=(object[])arg;
			PriceQuery request=(PriceQuery)args[0];
			DataFeedBase usedDataFeedInstance=(DataFeedBase)args[1];
			PluginInfo usedDataFeedInfo=(PluginInfo)args[2];

			// When the ticker is no longer in the dictionary the action is skipped and the query's
			// completion is never set.
			if (GetTickerData().TryGetValue(request.GetTicker(), out PortfolioContext tickerData)) {
				try {
					action(request, usedDataFeedInstance, tickerData.GetSelection());
					// Reached only when the action returned without throwing; a failing cast
					// inside the action also counts as a failed attempt.
					request.GetPriceSource().SetCompleted(true);
				} catch (Exception ex) {
					request.SetCount(request.GetCount()+1);
					string message=string.Format("DataFeedQuery failed for plugin: {0}. Ticker: {1}. Attempt No.: {2}. Reason: {3}",
					 usedDataFeedInfo.DataFeedPluginInfo.Name, tickerData.GetSelection().CreateDescriptor().Symbol, request.GetCount(), ex.Message);
					DataFeedEngineMessages.InsertFromText(message);
					m_Log.LogError(message, ResourceStrings.Lookup(-467432097), ResourceStrings.Lookup(-467434804), 458);

					// Retry if failed no more than 3 times.
					if (request.GetCount() <= 3) {
						GetPendingUpdates().Enqueue(request);
					} else {
						usedDataFeedInfo.MarkIdle();
						request.GetPriceSource().SetCompleted(false);
					}
				}
			}

			// Return the instance to the pool so it can be reused by other requests
			usedDataFeedInfo.GetInstancePool().Add(usedDataFeedInstance);
		};

		return dataFeedAction;
	}

	private void ReportMissingRequirements(PluginInfo pluginInfo) {
		string pluginName=pluginInfo.DataFeedPluginInfo.Name;
		string message=string.Format("Plugin {0} will be deactivated because it has missing plugin requirement(s). Check your datafeed settings for the corresponding plugin", pluginName);
		DataFeedEngineMessages.InsertFromTemplateText(message);
	}

	private void ReportPluginRun(PluginInfo pluginInfo) {
		string message=string.Format("Plugin {0} will be run.", pluginInfo.DataFeedPluginInfo.Name);
		DataFeedEngineMessages.InsertFromLegacyText(message);
	}

	/// <summary>
	/// The next node is saved before removal because Remove detaches the node from the list.
	/// IsCompleted is also true for faulted and canceled tasks.
	/// </summary>
	private void CleanUpCompletedTask() {
		lock (m_ExecutingDataFeedTasks) {
			LinkedListNode<Task> node=m_ExecutingDataFeedTasks.First;
			while (node!=null) {
				LinkedListNode<Task> next=node.Next;
				if (node.Value.IsCompleted || node.Value.IsFaulted || node.Value.IsCanceled) {
					node.List.Remove(node);
				}
				node=next;
			}
		}
	}

	/// <summary>
	/// Checks for available data feed plugins to process a request ticker
	/// </summary>
	private void ExecuteDataFeedGiveCommand(object state) {
		// Remove completed tasks from task list
		CleanUpCompletedTask();

		// Each dequeued query either starts a task, is completed as failed, or goes to the back of
		// the queue.
		while (GetPendingUpdates().TryDequeue(out PriceQuery request)) {
			// If pending stop then bail out
			if (m_PendingStop) {
				GetPendingUpdates().Enqueue(request);
				break;
			}

			// Besides the blocked flag, this yields the plugin info, the group state and whether
			// required plugins exist. A blocked query is completed as failed and dropped. Only
			// missing requirements also disable the group and log a message.
			if (GetDataFeedPool().IsDataFeedBlocked(request.GetHolding(), out PluginInfo usedDataFeedGroupInfo, out DataFeedGroupState dataFeedGroupState, out bool hasRequiredPlugins)) {
				if (!hasRequiredPlugins) {
					SetGroupDisabled(request.GetHolding());
					ReportMissingRequirements(usedDataFeedGroupInfo);
				}

				request.GetPriceSource().SetCompleted(false);
				continue;
			}

			var commonSettings=usedDataFeedGroupInfo.DataFeedSettings.CommonSettings;
			// With throttling on, TryAcquire is given the configured window in seconds and the
			// request maximum. A refused query is requeued rather than failed.
			if (commonSettings.ThrottleRequests) {
				if (!usedDataFeedGroupInfo.GetThrottle().TryAcquire(commonSettings.ThrottleTimeSpanInSeconds, commonSettings.MaximumNumberOfRequests)) {
					GetPendingUpdates().Enqueue(request);
					continue;
				}
			}

			// Take available plugin instance of selected plug in group
			if (usedDataFeedGroupInfo.GetInstancePool().TryTake(out DataFeedBase usedDataFeedInstance)) {
				// A run message is logged only when the group state is Enabled.
				if (dataFeedGroupState == DataFeedGroupState.Enabled) {
					ReportPluginRun(usedDataFeedGroupInfo);
				}

				// Every case follows one pattern: cast the plugin to its kind-specific base, fetch
				// starting from the last stored item, store the result and publish ReloadTicker,
				// then record the started task.
				switch (request.GetPortfolio()) {
					case DownloadKind.DownloadEndOfDayData: {
							Action<Object> launch=ProcessDataFeedActionWrapper(delegate(PriceQuery inRequest, DataFeedBase inDataFeedPlugin, TickerQuoteSourcesBase inTickerData) {
								EndOfDayDataFeedBase endOfDayDataFeedPlugin=(EndOfDayDataFeedBase)inDataFeedPlugin;
								// The last stored end-of-day quote is passed so the plugin can
								// continue from it. An empty Optional is passed when nothing is
								// stored yet.
								Optional<IEndOfDayQuote> lastQuote=inTickerData.GetEndOfDayQuotes().Last();
								IEndOfDayQuote[] endOfDayQuotes=endOfDayDataFeedPlugin
									.GetQuotes(inTickerData.CreateDescriptor(), lastQuote, inRequest.GetEndDate(), inRequest.GetStartDate());
								inTickerData.GetEndOfDayQuotes().Set(endOfDayQuotes);
								MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, inRequest.GetTicker().ToStrings());
							});
							Task currentTask=m_Factory.StartNew(launch, new object[]{
								request, 
								usedDataFeedInstance,
								usedDataFeedGroupInfo});
							// The task is recorded after it starts, so it may already have
							// finished; the next tick's cleanup removes it.
							lock (m_ExecutingDataFeedTasks) { m_ExecutingDataFeedTasks.AddLast(currentTask); }
						}
						break;
					case DownloadKind.DownloadTickerInfoData: {
							Action<Object> launch=ProcessDataFeedActionWrapper(delegate(PriceQuery inRequest, DataFeedBase inDataFeedPlugin, TickerQuoteSourcesBase inTickerData) {
								TickerInfoDataDataFeedBase tickerInfoDataDataFeedPlugin=(TickerInfoDataDataFeedBase)inDataFeedPlugin;
								Optional<ITickerSummary> tickerInfoData=tickerInfoDataDataFeedPlugin.GetTickerInfoData(inTickerData.CreateDescriptor());
								// With no info returned, nothing is updated and no reload is
								// published, yet the query still counts as completed.
								if (tickerInfoData.HasValue()) {
									inTickerData.CreateDescriptor().Update(tickerInfoData.Value);
									MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, inRequest.GetTicker().ToStrings());
								}
							});
							Task currentTask=m_Factory.StartNew(launch, new object[]{
								request, 
								usedDataFeedInstance,
								usedDataFeedGroupInfo});
							lock (m_ExecutingDataFeedTasks) { m_ExecutingDataFeedTasks.AddLast(currentTask); }
						}
						break;
					case DownloadKind.DownloadHistoricalDividendData: {
							Action<Object> launch=ProcessDataFeedActionWrapper(delegate(PriceQuery inRequest, DataFeedBase inDataFeedPlugin, TickerQuoteSourcesBase inTickerData) {
								HistoricalDividendDataFeedBase historicalDividendDataFeedPlugin=(HistoricalDividendDataFeedBase)inDataFeedPlugin;
								// Ticker data that is not a TickerDividendsModel throws
								// InvalidCastException here, which the wrapper counts as a failed
								// attempt.
								TickerDividendsModel tickerDividends=(TickerDividendsModel)inTickerData;
								IHistoricalDividend[] dividends=historicalDividendDataFeedPlugin
									.GetDividends(inTickerData.CreateDescriptor(), tickerDividends.HistoricalDividends.GetLatestDividend(), inRequest.GetEndDate(), inRequest.GetStartDate());
								tickerDividends.HistoricalDividends.AddDividends(dividends);
								MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, inRequest.GetTicker().ToStrings());
							});
							Task currentTask=m_Factory.StartNew(launch, new object[]{
								request, 
								usedDataFeedInstance,
								usedDataFeedGroupInfo});
							lock (m_ExecutingDataFeedTasks) { m_ExecutingDataFeedTasks.AddLast(currentTask); }
						}
						break;
					case DownloadKind.DownloadRealtimeData: {
							Action<Object> launch=ProcessDataFeedActionWrapper(delegate(PriceQuery inRequest, DataFeedBase inDataFeedPlugin, TickerQuoteSourcesBase inTickerData) {
								RealtimeDataFeedBase realtimeDataFeedPlugin=(RealtimeDataFeedBase)inDataFeedPlugin;
								// Same flow as end-of-day, using the realtime quote series.
								Optional<IRealtimeQuote> lastQuote=inTickerData.GetRealtimeQuotes().Last();
								IRealtimeQuote[] realtimeQuotes=realtimeDataFeedPlugin
									.GetQuotes(inTickerData.CreateDescriptor(), lastQuote, inRequest.GetEndDate(), inRequest.GetStartDate());
								inTickerData.GetRealtimeQuotes().Set(realtimeQuotes);
								MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, inRequest.GetTicker().ToStrings());
							});
							Task currentTask=m_Factory.StartNew(launch, new object[]{
								request, 
								usedDataFeedInstance,
								usedDataFeedGroupInfo});
							lock (m_ExecutingDataFeedTasks) { m_ExecutingDataFeedTasks.AddLast(currentTask); }
						}
						break;
					case DownloadKind.DownloadTickData: {
							Action<Object> launch=ProcessDataFeedActionWrapper(delegate(PriceQuery inRequest, DataFeedBase inDataFeedPlugin, TickerQuoteSourcesBase inTickerData) {
								TickDataFeedBase tickDataFeedPlugin=(TickDataFeedBase)inDataFeedPlugin;
								// Same flow again, using the tick quote series and GetTicks.
								Optional<IQuoteSnapshot> lastTick=inTickerData.GetTickQuotes().Last();
								IQuoteSnapshot[] tickQuotes=tickDataFeedPlugin
									.GetTicks(inTickerData.CreateDescriptor(), lastTick, inRequest.GetEndDate(), inRequest.GetStartDate());
								inTickerData.GetTickQuotes().Set(tickQuotes);
								MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, inRequest.GetTicker().ToStrings());
							});
							Task currentTask=m_Factory.StartNew(launch, new object[]{
								request, 
								usedDataFeedInstance,
								usedDataFeedGroupInfo});
							lock (m_ExecutingDataFeedTasks) { m_ExecutingDataFeedTasks.AddLast(currentTask); }
						}
						break;
					default:
						// Any other kind throws out of the tick, leaving the remaining queued
						// queries for a later tick.
						throw new InvalidEnumException(request.GetPortfolio(), "Unknown DataFeedActionType");
				}
			} else {
				// Wait for plugin instances to become idle
				GetPendingUpdates().Enqueue(request);
			}
		}
	}

	/// <summary>
	/// Push handler for end-of-day quotes raised outside the request queue. It stores them and
	/// publishes a reload; an unknown ticker is logged and the quotes are dropped.
	/// </summary>
	public void OnQuotesReceived(Object sender, TradeGroupQuotesEventArgs args) {
		if (GetTickerData().TryGetValue(args.GetTickerKey(), out PortfolioContext tickerData)) {
			tickerData.GetSelection().GetEndOfDayQuotes().Set(args.EndOfDayQuotes);
			MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, args.GetTickerKey().ToStrings());
		} else {
			m_Log.LogError(ResourceStrings.Lookup(-467434972), ResourceStrings.Lookup(-467432097), ResourceStrings.Lookup(-467434622), 711);
		}
	}

	/// <summary>
	/// Same as OnQuotesReceived, but for realtime quotes.
	/// </summary>
	public void OnTradeReceived(Object sender, RealtimeQuotesEventArgs args) {
		if (GetTickerData().TryGetValue(args.GetTickerKey(), out PortfolioContext tickerData)) {
			tickerData.GetSelection().GetRealtimeQuotes().Set(args.RealtimeQuotes);
			MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, args.GetTickerKey().ToStrings());
		} else {
			m_Log.LogError(ResourceStrings.Lookup(-467434586), ResourceStrings.Lookup(-467432097), ResourceStrings.Lookup(-467434751), 731);
		}
	}

	/// <summary>
	/// Same as OnQuotesReceived, but for tick quotes.
	/// </summary>
	public void OnStatusReceived(Object sender, TickQuotesEventArgs args) {
		if (GetTickerData().TryGetValue(args.GetTickerKey(), out PortfolioContext tickerData)) {
			tickerData.GetSelection().GetTickQuotes().Set(args.TickQuotes);
			MessageManager.GetInstance().Publish(Views.MessageType.ReloadTicker, args.GetTickerKey().ToStrings());
		} else {
			m_Log.LogError(ResourceStrings.Lookup(-467434715), ResourceStrings.Lookup(-467432097), ResourceStrings.Lookup(-467435392), 751);
		}
	}

	/// <summary>
	/// Runs under the gate from the command timer. Downloads are stopped and awaited first, so
	/// commands change the pool, tickers and subscriptions while no plugin task runs. The loop also
	/// drains commands queued while it runs, then the engine restarts.
	/// </summary>
	private void ProcessEngineCommands() {
		DataFeedEngineMessages.InsertFromLegacyText(ResourceStrings.Lookup(-467435360));
		DoStopEngine();

		while (GetPendingEvents().TryDequeue(out FeedMessage command)) {
			switch (command.GetKind()) {
				// Same sequence as Initialize: group infos are rebuilt after the instances so they
				// reflect the new groups, and schedules come last.
				case DataFeedUpdateKind.UpdateDataFeeds:
					GetDataFeedPool().UpdateDataFeedInstances();
					PopulateDataFeedGroupInfos();
					GetDataFeedPool().UpdateSchedules();
					break;
				case DataFeedUpdateKind.UpdateTickers:
					// All tickers are saved before stale ones are removed, then all are marked
					// dirty before requirements and schedules are rebuilt.
					GetTickerManager().SaveAllTickers();
					GetDataRequirements().RemoveStaleTickers();
					GetTickerManager().MarkAllDirty();
					GetDataFeedPool().UpdateDataRequirements();
					GetDataFeedPool().UpdateSchedules();
					break;
				case DataFeedUpdateKind.UpdateTickerData:
					// The payload is the TickerKey built by the ticker data reload handler; that
					// ticker is saved, then marked dirty.
					GetTickerManager().SaveTicker((TickerKey)command.GetData());
					GetTickerManager().MarkTickerDirty((TickerKey)command.GetData());
					break;
				case DataFeedUpdateKind.UpdateDataRequirements:
					GetDataRequirements().RemoveStaleTickers();
					GetDataFeedPool().UpdateDataRequirements();
					GetDataFeedPool().UpdateSchedules();
					break;
				case DataFeedUpdateKind.UpdateDataFeedInstancePool: {
						DataFeedGroupKey groupKey=new DataFeedGroupKey(command.GetData());
						GetDataFeedPool().UpdateDataFeedInstancePool(groupKey);
					}
					break;
				case DataFeedUpdateKind.RunDataFeed: {
						// The group key is rebuilt from the command payload, which holds the group
						// key given to QueueMarkRunning or QueueMarkPending.
						DataFeedGroupKey groupKey=new DataFeedGroupKey(command.GetData());
						GetDataFeedPool().RunDataFeed(groupKey);
						// Replaces the Running status shown by QueueMarkRunning.
						SetGroupEnabled(groupKey);
					}
					break;
				case DataFeedUpdateKind.EnableDataFeed: {
						DataFeedGroupKey groupKey=new DataFeedGroupKey(command.GetData());
						// The status becomes Enabled only when EnableDataFeed returns false. A
						// true result logs a message and leaves the status shown before.
						if (!GetDataFeedPool().EnableDataFeed(groupKey)) {
							SetGroupEnabled(groupKey);
						} else {
							DataFeedEngineMessages.InsertFromTemplateText(ResourceStrings.Lookup(-467435394));
						}
					}
					break;
				// UpdateDataRequirement and any unknown kind throw, leaving the rest of the queue
				// for a later run.
				case DataFeedUpdateKind.UpdateDataRequirement:
				default:
					throw new InvalidEnumException(command.GetKind(), ResourceStrings.Lookup(-467435492));
			}
		}

		// Reached once the queue is empty; restarts downloads and logs a message.
		DoStartEngine();
		DataFeedEngineMessages.InsertFromLegacyText(ResourceStrings.Lookup(-467435468));
	}

	#endregion
}
