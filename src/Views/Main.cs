/*
 * Hosts the main window for one signed-in user. The constructor builds a per-user data holder and
 * a user session, and the read-only properties hand out their lists for the window to show.
 * OnLoaded finishes start-up: it creates the document panel manager, starts message timers and the
 * background queue, and may queue a suggestions window. Menu handlers either open a modal dialog
 * through DialogLauncher with the user session, or give a panel factory and a title to the
 * document panel manager. Closing and reconnecting share one latch and the same ShutDownServices
 * teardown, which runs off the UI thread.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DataFeed.Core.Engine;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Main;

namespace Views
{
	[ViewName("Main")]
	public sealed partial class Main : ErrorGuardWindow
	{
		/// <summary>
		/// Assigned only in OnLoaded, so it is null until the window has loaded. Every panel
		/// handler and every panel factory below dereferences it, so none of them may run before
		/// Loaded.
		/// </summary>
		private DocumentPanelManager documentPanelManager;
		private readonly AlertScanner alertScanner;
		/// <summary>
		/// Shared by OnClosing and OnReconnectClick, so the shutdown sequence runs only for the
		/// handler whose TryAcquire succeeds.
		/// </summary>
		private readonly OneTimeLatch shutdownLatch;
		private readonly PluginRegistry pluginRegistry;
		private readonly ExtensionRegistry extensionRegistry;
		private readonly CustomGridRowsBinder customGridRowsBinder;
		private readonly PendingItemStats pendingItemStats;
		/// <summary>
		/// The long-lived per-user holder, built with flags true, false. The short-lived holders in
		/// OnSaveNewBrokerage and OnSaveNewAccount use false, true instead. Its session is disposed
		/// last in ShutDownServices.
		/// </summary>
		private readonly UserDataHolder session;
		/// <summary>
		/// Built from the window's dispatcher, the user id and the options. ShutDownServices stops
		/// or disposes its notifier, background queue and quote cache.
		/// </summary>
		private readonly UserSession userSession;

		public Main(TypeSafeObjectID<UserObject> userObjectID, ContentModel options)
		{
			// Done first, before either the user session or the data holder for this user is
			// created.
			DatabaseSetup.RegisterUserFunction(userObjectID);
			this.userSession = new UserSession(base.Dispatcher, userObjectID, options);
			this.session = new UserDataHolder(userObjectID, true, false);
			// pendingItemStats and customGridRowsBinder are built from Session, and alertScanner
			// from PortfolioManagerState. Both holder fields must therefore be assigned before
			// these lines, or the properties would return null here.
			this.pendingItemStats = new PendingItemStats(this.Session);
			this.pluginRegistry = new PluginRegistry();
			this.extensionRegistry = new ExtensionRegistry();
			this.customGridRowsBinder = new CustomGridRowsBinder(this.Session);
			this.alertScanner = new AlertScanner(this.PortfolioManagerState);
			this.shutdownLatch = new OneTimeLatch(false);
			// Runs after every readonly field is set, so anything the markup reads through the
			// public properties during initialization finds them assigned.
			this.InitializeComponent();
		}

		/// <summary>
		/// The chart panel properties only return the registries held in fields.
		/// LineChartViewPanels pairs with pluginRegistry, and BarChartViewPanels with
		/// extensionRegistry.
		/// </summary>
		public PluginRegistry LineChartViewPanels
		{
			get
			{
				return this.pluginRegistry;
			}
		}

		public ExtensionRegistry BarChartViewPanels
		{
			get
			{
				return this.extensionRegistry;
			}
		}

		public CustomGridRowsBinder CustomGridViewPanels
		{
			get
			{
				return this.customGridRowsBinder;
			}
		}

		/// <summary>
		/// None of these list properties caches anything. Each get asks Session for the relevant
		/// controller again and returns that controller's list at that moment.
		/// </summary>
		public ReadOnlyCustomBindingList<TradeGroupUnionObject> ActiveTradeGroupUnionObjects
		{
			get
			{
				return this.Session.GetTradeGroupUnionController().ActiveTradeGroupUnionObjects;
			}
		}

		public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects
		{
			get
			{
				return this.Session.GetTaxLots().ActiveTradeGroupObjects;
			}
		}

		public ReadOnlyCustomBindingList<TradeGroupUnionObject> InactiveTradeGroupUnionObjects
		{
			get
			{
				return this.Session.GetTradeGroupUnionController().InactiveTradeGroupUnionObjects;
			}
		}

		public ReadOnlyCustomBindingList<TradeGroupObject> InactiveTradeGroupObjects
		{
			get
			{
				return this.Session.GetTaxLots().InactiveTradeGroupObjects;
			}
		}

		public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects
		{
			get
			{
				return this.Session.GetDividends().ActiveAccountObjects;
			}
		}

		public ReadOnlyCustomBindingList<AccountObject> InactiveAccountObjects
		{
			get
			{
				return this.Session.GetDividends().InactiveAccountObjects;
			}
		}

		public ReadOnlyCustomBindingList<WatchListObject> WatchListObjects
		{
			get
			{
				return this.Session.GetCurrencies().GetWatchLists().DatabaseModelObjectCollection;
			}
		}

		/// <summary>
		/// The feed, background-task and engine-message lists come from PortfolioManagerState
		/// rather than Session, so they share that object's lifetime.
		/// </summary>
		public ProxyList<DataFeedGroupInfo> DataFeedGroupInfos
		{
			get
			{
				return this.PortfolioManagerState.GetNotifier().DataFeedGroupInfos;
			}
		}

		public ReadOnlyCustomBindingList<CloseTradeBaseObject> PendingCloseTradeBaseObjects
		{
			get
			{
				return this.Session.GetGroups().GetPendingTradeCollection();
			}
		}

		public ReadOnlyCustomBindingList<OpenTradeBaseObject> PendingOpenTradeBaseObjects
		{
			get
			{
				return this.Session.GetEvents().GetBuyTrades();
			}
		}

		public ReadOnlyCustomBindingList<AlertObject> ActiveAlertObjects
		{
			get
			{
				return this.Session.GetAlertManager().ActiveAlertObjects;
			}
		}

		public ReadOnlyCustomBindingList<AlertResultObject> AlertResultObjects
		{
			get
			{
				return this.Session.GetHoldings().GetResults().DatabaseModelObjectCollection;
			}
		}

		public ProxyList<DeferredDispatch> BackgroundTaskItems
		{
			get
			{
				return this.PortfolioManagerState.BackgroundTaskQueue.BackgroundTaskItemsObservableCollection;
			}
		}

		public ProxyList<StatusMessage> DataFeedEngineMessages
		{
			get
			{
				return this.PortfolioManagerState.GetNotifier().DataFeedEngineMessages;
			}
		}

		public ReadOnlyCustomBindingList<StatusMessageObject> StatusMessageObjects
		{
			get
			{
				// This reads the same price history object that the acknowledge and clear handlers
				// change, so those actions alter the list exposed here.
				return this.Session.GetPriceHistory().StatusMessageObjects;
			}
		}

		public PendingItemStats PendingItemStats
		{
			get
			{
				return this.pendingItemStats;
			}
		}

		public UserDataHolder Session
		{
			get
			{
				return this.session;
			}
		}

		public UserSession PortfolioManagerState
		{
			get
			{
				return this.userSession;
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Closes a splash screen left open from start-up. The check means nothing is closed
			// when no splash is active.
			if (DXSplashScreen.IsActive)
			{
				DXSplashScreen.Close();
			}
			// Created here, once InitializeComponent has set dockManager and documentGroup. Until
			// this line runs, any panel handler would dereference a null manager.
			this.documentPanelManager = new DocumentPanelManager(this, this.dockManager, this.documentGroup);
			// The message manager's timers are started here, before the alert scanner subscribes
			// and the background queue starts.
			MessageManager.GetInstance().StartTimers();
			this.alertScanner.SubscribeToMessages();
			// The queue is started before its first task is added. That task wraps the notifier's
			// GetSecurityNamePortfolioStrategies as an Action, with a resource-string label.
			this.PortfolioManagerState.BackgroundTaskQueue.Start();
			this.PortfolioManagerState.BackgroundTaskQueue.AddTask(ResourceStrings.Lookup(-467547582), new Action(this.PortfolioManagerState.GetNotifier().GetSecurityNamePortfolioStrategies));
			if (AppSettingsStore.Instance.UserGeneralSettings.ShowSuggestionsOnStartup)
			{
				// Background priority lets the dispatcher process its pending higher-priority
				// work, such as the rest of loading and rendering, before the checks run. The main
				// window can therefore appear before any suggestions window.
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					// Each of the four checks adds its item on its own. For example, with no
					// brokerage formulas and no default account object, the list gets the
					// OnSaveNewBrokerage item and then the ShowNewAccountStep item, in that order.
					ResultList<SuggestionItem> suggestions = new ResultList<SuggestionItem>();
					if (this.Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection.Count == 0)
					{
						suggestions.Add(new SuggestionItem(ResourceStrings.Lookup(-467547314), ResourceStrings.Lookup(-467547278), new Action<Window>(this.OnSaveNewBrokerage)));
					}
					if (this.Session.GetDividends().ActiveAccountObjects.Count == 0)
					{
						suggestions.Add(new SuggestionItem(ResourceStrings.Lookup(-467548056), ResourceStrings.Lookup(-467548154), new Action<Window>(this.OnSaveNewAccount)));
					}
					if (this.Session.UserObject.DefaultBrokerageFormulaObject == null)
					{
						suggestions.Add(new SuggestionItem(ResourceStrings.Lookup(-467547710), ResourceStrings.Lookup(-467547651), new Action<Window>(this.ShowNewBrokerageStep)));
					}
					if (this.Session.UserObject.DefaultAccountObject == null)
					{
						suggestions.Add(new SuggestionItem(ResourceStrings.Lookup(-467547832), ResourceStrings.Lookup(-467547791), new Action<Window>(this.ShowNewAccountStep)));
					}
					// When no check added an item, no window opens. Otherwise the collected items
					// are copied into the new window inside the factory passed to
					// ShowWindowSafely.
					if (suggestions.Count > 0)
					{
						DialogLauncher.ShowWindowSafely(delegate()
						{
							SuggestionsWindow suggestionsWindow = new SuggestionsWindow();
							suggestionsWindow.Suggestions.AddRange(suggestions);
							return suggestionsWindow;
						}, this);
					}
				}), DispatcherPriority.Background, Array.Empty<object>());
			}
		}

		private void OnSaveNewBrokerage(Window owner)
		{
			// A separate holder for the same user id, built with flags false, true, supplies the
			// formula set the dialog works on. The window's own Session is kept apart from it.
			UserDataHolder dataHolder = new UserDataHolder(this.PortfolioManagerState.GetUserId(), false, true);
			IObjectSet<BrokerageFormulaObject> brokerageFormulas = dataHolder.GetBrokerageFormulaCache().GetFormulaQuery();
			// ShowDialogSafely is modal, so the session is disposed below only after the dialog has closed.
			DialogLauncher.ShowDialogSafely(() => new NewBrokerageFormulaWindow(this.PortfolioManagerState, brokerageFormulas), owner);
			dataHolder.GetSession().Dispose();
		}

		private void OnSaveNewAccount(Window owner)
		{
			// Follows the same pattern as OnSaveNewBrokerage. The account set comes from a
			// separate holder, whose session is disposed once the modal dialog returns.
			UserDataHolder dataHolder = new UserDataHolder(this.PortfolioManagerState.GetUserId(), false, true);
			IObjectSet<AccountObject> accounts = dataHolder.GetDividends().GetAccountSet();
			DialogLauncher.ShowDialogSafely(() => new NewAccountWindow(this.PortfolioManagerState, accounts), owner);
			dataHolder.GetSession().Dispose();
		}

		private void ShowNewBrokerageStep(Window owner)
		{
			DialogLauncher.ShowDialogSafely(() => new BrokerageFormulasDialog(this.PortfolioManagerState), owner);
		}

		private void ShowNewAccountStep(Window owner)
		{
			// Unlike OnSaveNewAccount, this passes the accounts of the window's own Session, so no
			// extra holder is created or disposed.
			DialogLauncher.ShowDialogSafely(() => new NewAccountWindow(this.PortfolioManagerState, this.Session.GetDividends().GetAccounts()), owner);
		}

		private async void OnClosing(object sender, CancelEventArgs e)
		{
			// When TryAcquire fails, the handler returns with Cancel left as it is, so the close
			// goes ahead. This is how the later Closing raised by the queued Close below passes
			// through without a second teardown.
			if (!this.shutdownLatch.TryAcquire())
			{
				return;
			}
			base.IsEnabled = false;
			// The first close is cancelled and the window is disabled while services stop. The
			// real close is issued only after ShutDownServices has finished.
			e.Cancel = true;
			SplashScreenHost splashScreenHost = new SplashScreenHost();
			splashScreenHost.OnStartup(this);
			splashScreenHost.SetLoadingMessage(ResourceStrings.Lookup(-467547517));
			// The teardown runs on a thread-pool thread. Because the handler started on the UI
			// thread, the await resumes there, so the splash and dispatcher calls that follow are
			// made from the UI thread.
			await Task.Run(() => this.ShutDownServices());
			splashScreenHost.ScheduleClose();
			// Close is queued at Background priority instead of being called directly. It raises
			// Closing again, and this handler's latch check then lets it through.
			base.Dispatcher.BeginInvoke(new Action(base.Close), DispatcherPriority.Background, Array.Empty<object>());
		}

		private async void OnReconnectClick(object sender, ItemClickEventArgs e)
		{
			if (!this.shutdownLatch.TryAcquire())
			{
				return;
			}
			// Unlike OnClosing, there is no Closing event to cancel here. The window is only
			// disabled while the shared teardown runs.
			base.IsEnabled = false;
			SplashScreenHost splashScreenHost = new SplashScreenHost();
			splashScreenHost.OnStartup(this);
			splashScreenHost.SetLoadingMessage(ResourceStrings.Lookup(-467547485));
			await Task.Run(() => this.ShutDownServices());
			UsersWindow loginWindow;
			// The login window is shown with no owner. Only when it opens does it become the
			// application's MainWindow, before this window closes. If it does not open, nothing
			// further happens here.
			if (DialogLauncher.TryShowWindow<UsersWindow>(() => new UsersWindow(this.PortfolioManagerState.LicenseState), out loginWindow, null))
			{
				Application.Current.MainWindow = loginWindow;
				// Close raises Closing, which OnClosing handles. Its TryAcquire check decides
				// whether the teardown is attempted again after this one.
				base.Close();
				splashScreenHost.ScheduleClose();
			}
		}

		/// <summary>
		/// Called through Task.Run, so it runs off the UI thread. The notifier is stopped first.
		/// The message manager is then shut down and its subscriptions cleared, the background
		/// queue is stopped and disposed, and the quote cache is disposed. The Session's database
		/// session goes last. The two log calls bracket the sequence.
		/// </summary>
		private void ShutDownServices()
		{
			this.GetLogger().LogInfo(ResourceStrings.Lookup(-467547549), ResourceStrings.Lookup(-467547631), ResourceStrings.Lookup(-467547255), 233);
			this.PortfolioManagerState.GetNotifier().Stop();
			MessageManager.GetInstance().Shutdown();
			MessageManager.GetInstance().ClearSubscriptions();
			// Stop comes before Dispose, so the queue is halted before its resources are released.
			this.PortfolioManagerState.BackgroundTaskQueue.Stop();
			this.PortfolioManagerState.BackgroundTaskQueue.Dispose();
			this.PortfolioManagerState.GetQuoteCache().Dispose();
			// Disposed only after the notifier, message manager, queue and quote cache have been
			// shut down.
			this.Session.GetSession().Dispose();
			this.GetLogger().LogInfo(ResourceStrings.Lookup(-467547237), ResourceStrings.Lookup(-467547631), ResourceStrings.Lookup(-467547255), 254);
		}

		private void OnExitClick(object sender, ItemClickEventArgs e)
		{
			// Stops no services itself. Close raises the window's Closing event, and any teardown
			// is left to its handlers.
			base.Close();
		}

		private void OnOptionsClick(object sender, ItemClickEventArgs e)
		{
			// Attaches an options object built from the DataSessionManager instance to this
			// window, instead of opening a modal dialog.
			new WindowAttachment(DataSessionManager.GetInstance()).Attach(this);
		}

		private void OnHelpClick(object sender, ItemClickEventArgs e)
		{
			ProcessLauncher.StartProcess(ResourceStrings.Lookup(-467546406));
		}

		/// <summary>
		/// Most menu handlers follow this shape. They pass ShowDialogSafely a factory lambda and
		/// this window as owner, so the dialog is built only inside the launcher. Most dialogs
		/// receive PortfolioManagerState; this one, SettingsEditorWindow and DashboardWindow take
		/// no arguments.
		/// </summary>
		private void OnAboutClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new DelegateBindingPage(), this);
		}

		private void OnSettingsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new SettingsEditorWindow(), this);
		}

		private void OnTickerChangeClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new TickerChangeWindow(this.PortfolioManagerState), this);
		}

		private void OnNewStockSplitClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new NewStockSplitWindow(this.PortfolioManagerState), this);
		}

		private void OnNewAdjustmentClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new NewAdjustmentWindow(this.PortfolioManagerState), this);
		}

		private void OnTrustDistributionClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new TrustDistributionDialog(this.PortfolioManagerState), this);
		}

		private void OnAustralianDividendClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new AustralianDividendWindow(this.PortfolioManagerState), this);
		}

		private void OnDividendsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new DividendsWindow(this.PortfolioManagerState), this);
		}

		private void OnFindMissingDividendsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new FindAndAddMissingDividendsWindow(this.PortfolioManagerState), this);
		}

		private void OnTradeHistoryClick(object sender, ItemClickEventArgs e)
		{
			// Opens no window itself. It packs this window, the sender and the event args, in that
			// order, into a three-slot array. It then passes them, with a stream and a factory
			// from ResourceProvider and a fixed key, to the factory's Run.
			object[] arguments = new object[3];
			arguments[0] = this;
			arguments[1] = sender;
			arguments[2] = e;
			DelegateFactory delegateFactory = ResourceProvider.GetFactory();
			Stream stream = ResourceProvider.GetStream();
			delegateFactory.Run(stream, "da6IkeQ1:P", arguments);
		}

		private void OnCloseTradeClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new CloseTradeWindow(this.PortfolioManagerState), this);
		}

		private void OnTradeGroupsViewClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new TradeGroupsView(this.PortfolioManagerState), this);
		}

		private void OnTradeGroupUnionsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new TradeGroupUnionsWindow(this.PortfolioManagerState), this);
		}

		private void OnNewBrokerageClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new BrokerageFormulasDialog(this.PortfolioManagerState), this);
		}

		private void OnNewTradeClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new SelectInstrumentType(this.PortfolioManagerState), this);
		}

		private void OnDiagnosticsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new DiagnosticsWindow(this.PortfolioManagerState), this);
		}

		private void OnNewAccountClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new NewAccountWindow(this.PortfolioManagerState, this.Session.GetDividends().GetAccounts()), this);
		}

		private void OnInstrumentFormulasClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new InstrumentFormulasWindow(this.PortfolioManagerState), this);
		}

		private void OnStatementsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new StatementsWindow(this.PortfolioManagerState), this);
		}

		private void OnExchangeRatesClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new ExchangeRatesWindow(this.PortfolioManagerState), this);
		}

		private void OnArchiveClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new ArchiveWindow(this.PortfolioManagerState), this);
		}

		private void OnDataFeedsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new DataFeedsView(this.PortfolioManagerState), this);
		}

		private void OnFilterClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new FilterWindow(this.PortfolioManagerState), this);
		}

		private void OnSortOrderClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new SortOrderWindow(this.PortfolioManagerState), this);
		}

		private void OnMarketsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new MarketsWindow(this.PortfolioManagerState), this);
		}

		private void OnAccountsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new AccountsWindow(this.PortfolioManagerState), this);
		}

		private void OnTickersClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new TickerManagerView(this.PortfolioManagerState), this);
		}

		private void OnWatchListsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new EditWatchListWindow(this.PortfolioManagerState), this);
		}

		private void OnAlertsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new AlertsView(this.PortfolioManagerState), this);
		}

		private void OnCustomGridsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new CustomGridsWindow(this.PortfolioManagerState), this);
		}

		private void OnCurrencyConversionMapsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new CurrencyConversionMapsView(this.PortfolioManagerState), this);
		}

		private void OnFormulasClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new FormulasWindow(this.PortfolioManagerState), this);
		}

		private void OnTestingDataSetsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new TestingDataSetsControl(this.PortfolioManagerState), this);
		}

		private void OnCsvDataTemplatesClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new CsvDataTemplatesWindow(this.PortfolioManagerState), this);
		}

		private void OnTradingHoursTemplatesClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new MarketTradingHoursTemplatesView(this.PortfolioManagerState), this);
		}

		private void OnImportClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new ImportTransaction(this.PortfolioManagerState), this);
		}

		private void OnBackupClick(object sender, ItemClickEventArgs e)
		{
			// The database file path, backup directory and maximum number of rolling backups are
			// all read from AppSettingsStore at click time, so current settings apply.
			PortfolioFileRotator rotator = new PortfolioFileRotator(AppSettingsStore.Instance.DeveloperGeneralSettings.GetExpandedDatabaseFilePath(), AppSettingsStore.Instance.UserGeneralSettings.GetExpandedDatabaseBackupDirectoryPath(), AppSettingsStore.Instance.DeveloperGeneralSettings.MaximumDatabaseRollingBackups);
			// As at a failed start, the picked backup is restored only when the user confirmed the choice.
			if (DialogLauncher.TryShowDialog(() => new SelectRollingFileBackupWindow(rotator), out SelectRollingFileBackupWindow window, this) && !window.GetPresenter().CancelClicked)
			{
				// The backup is identified by the selected item's Number. The presenter is read
				// only when TryShowDialog returned true, because && stops at a false result.
				rotator.RestoreBackup(window.GetPresenter().SelectedBackupFileItem.Number);
			}
		}

		private void OnDashboardClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new DashboardWindow(), this);
		}

		private void OnDocumentsClick(object sender, ItemClickEventArgs e)
		{
			DialogLauncher.ShowDialogSafely(() => new DocumentsWindow(this.PortfolioManagerState), this);
		}

		private void OnAcknowledgeMessagesClick(object sender, ItemClickEventArgs e)
		{
			// This and the next two handlers act directly on Session's price history, with no
			// dialog or confirmation.
			this.Session.GetPriceHistory().AcknowledgeAll();
		}

		private void OnClearAcknowledgedMessagesClick(object sender, ItemClickEventArgs e)
		{
			this.Session.GetPriceHistory().ClearAcknowledged();
		}

		private void OnClearMessagesClick(object sender, ItemClickEventArgs e)
		{
			this.Session.GetPriceHistory().ClearAll();
		}

		private void OnReconnectFeedsClick(object sender, ItemClickEventArgs e)
		{
			// Reconnects the data feeds only. Unlike OnReconnectClick, it leaves the latch, the
			// session and the window untouched.
			this.PortfolioManagerState.GetNotifier().ReconnectAll();
		}

		private void OnUpcomingDividendsClick(object sender, RoutedEventArgs e)
		{
			// Panel handlers give AddDocument a factory and a title. The panel is constructed only
			// when the manager invokes the factory. This one is returned without a Refresh call.
			Func<IJobFactory> factory = () => new UpcomingDividendsPanel(this.documentPanelManager, this.PortfolioManagerState);
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546495));
		}

		private void OnSummaryClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = () => new SummaryPanelCoordinator(this.documentPanelManager, this.PortfolioManagerState);
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546450));
		}

		private void OnTransactionsClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = () => new TransactionsViewModel(this.documentPanelManager, this.PortfolioManagerState);
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546440));
		}

		private void OnOpenTradesClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				// The factory refreshes the panel before returning it. The empty criteria array
				// gives an unfiltered PortfolioFilter. The final true is the only argument that
				// differs from OnOpenPositionsClick.
				OpenTradesPanel panel = new OpenTradesPanel(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(Array.Empty<TradeFilterCriteria>()), true);
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546548));
		}

		private void OnOpenPositionsClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				// Same as OnOpenTradesClick except that the final argument is false and the title
				// resource differs.
				OpenTradesPanel panel = new OpenTradesPanel(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(Array.Empty<TradeFilterCriteria>()), false);
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546514));
		}

		private void OnClosedTradesClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				// Unfiltered like OnOpenTradesClick, and refreshed inside the factory before it is
				// returned.
				ClosedTradesPanelController panel = new ClosedTradesPanelController(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(Array.Empty<TradeFilterCriteria>()));
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546610));
		}

		private void OnTradeExpensesClick(object sender, RoutedEventArgs e)
		{
			// Returned without Refresh, unlike the dividends and trust distributions panels below.
			Func<IJobFactory> factory = () => new TradeExpensesGridPanel(this.documentPanelManager, this.PortfolioManagerState);
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467562259));
		}

		private void OnAustralianDividendsGridClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				// Refreshed inside the factory, so the returned panel has run Refresh once before
				// the manager gets it.
				AustralianDividendsGridView panel = new AustralianDividendsGridView(this.documentPanelManager, this.PortfolioManagerState);
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467566103));
		}

		private void OnDividendsGridClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				DividendsGridPanel panel = new DividendsGridPanel(this.documentPanelManager, this.PortfolioManagerState);
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467413474));
		}

		private void OnTrustDistributionsClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				TrustDistributionsPanel panel = new TrustDistributionsPanel(this.documentPanelManager, this.PortfolioManagerState);
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546602));
		}

		private void OnAccountsPanelClick(object sender, RoutedEventArgs e)
		{
			// Opens the accounts panel for AccountStatusType.Open. The trade group and trade group
			// union panels below likewise pass their Open status.
			Func<IJobFactory> factory = () => new AccountsPanel(this.documentPanelManager, this.PortfolioManagerState, AccountStatusType.Open);
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546564));
		}

		private void OnTradeGroupsPanelClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				TradeGroupsViewModel panel = new TradeGroupsViewModel(this.documentPanelManager, this.PortfolioManagerState, TradeGroupStatusType.Open);
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546134));
		}

		private void OnTradeGroupUnionsPanelClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				TradeGroupUnionsPanel panel = new TradeGroupUnionsPanel(this.documentPanelManager, this.PortfolioManagerState, TradeGroupUnionStatusType.Open);
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467546283));
		}

		private void OnAlertResultsClick(object sender, RoutedEventArgs e)
		{
			Func<IJobFactory> factory = delegate()
			{
				AlertResultsViewModel panel = new AlertResultsViewModel(this.documentPanelManager, this.PortfolioManagerState);
				panel.Refresh();
				return panel;
			};
			this.documentPanelManager.AddDocument(factory, ResourceStrings.Lookup(-467568950));
		}

		private void OnAccountTransactionsClick(object sender, RoutedEventArgs e)
		{
			// The clicked element's DataContext must be an AccountObject, or the cast throws
			// InvalidCastException. The title uses the account's Name now, while its ID is read
			// only when the factory runs.
			AccountObject accountObject = (AccountObject)((FrameworkElement)sender).DataContext;
			string title = string.Format(ResourceStrings.Lookup(-467546170), accountObject.Name);
			Func<IJobFactory> factory = () => new AccountTransactionsGridPanel(this.documentPanelManager, this.PortfolioManagerState, accountObject.TypeSafeAccountObjectID);
			this.documentPanelManager.AddDocument(factory, title);
		}

		private void OnTradeGroupOpenTradesClick(object sender, RoutedEventArgs e)
		{
			TradeGroupObject tradeGroupObject = (TradeGroupObject)((FrameworkElement)sender).DataContext;
			// The filter holds a single criterion for this group's ID. Unlike OnOpenTradesClick,
			// the panel is returned without Refresh. OnTradeGroupUnionOpenTradesClick uses the
			// same title format, so their titles differ only by the name.
			Func<IJobFactory> factory = () => new OpenTradesPanel(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(new TradeFilterCriteria[]
			{
				TradeFilterCriteria.ForTradeGroup(tradeGroupObject.TypeSafeTradeGroupObjectID)
			}), true);
			this.documentPanelManager.AddDocument(factory, string.Format(ResourceStrings.Lookup(-467546128), tradeGroupObject.Name));
		}

		private void OnTradeGroupOpenPositionsClick(object sender, RoutedEventArgs e)
		{
			TradeGroupObject tradeGroupObject = (TradeGroupObject)((FrameworkElement)sender).DataContext;
			// Same as OnTradeGroupOpenTradesClick except for the final false and the title format,
			// which OnTradeGroupUnionOpenPositionsClick shares.
			Func<IJobFactory> factory = () => new OpenTradesPanel(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(new TradeFilterCriteria[]
			{
				TradeFilterCriteria.ForTradeGroup(tradeGroupObject.TypeSafeTradeGroupObjectID)
			}), false);
			this.documentPanelManager.AddDocument(factory, string.Format(ResourceStrings.Lookup(-467546217), tradeGroupObject.Name));
		}

		private void OnTradeGroupClosedTradesClick(object sender, RoutedEventArgs e)
		{
			TradeGroupObject tradeGroupObject = (TradeGroupObject)((FrameworkElement)sender).DataContext;
			// Filters closed trades by this group's ID. The title format is shared with
			// OnTradeGroupUnionClosedTradesClick.
			Func<IJobFactory> factory = () => new ClosedTradesPanelController(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(new TradeFilterCriteria[]
			{
				TradeFilterCriteria.ForTradeGroup(tradeGroupObject.TypeSafeTradeGroupObjectID)
			}));
			this.documentPanelManager.AddDocument(factory, string.Format(ResourceStrings.Lookup(-467546296), tradeGroupObject.Name));
		}

		private void OnTradeGroupUnionOpenTradesClick(object sender, RoutedEventArgs e)
		{
			TradeGroupUnionObject tradeGroupUnionObject = (TradeGroupUnionObject)((FrameworkElement)sender).DataContext;
			// The union handlers mirror the trade group ones. They build the single criterion with
			// ForTradeGroupUnion and the union's ID, and cast DataContext to
			// TradeGroupUnionObject.
			Func<IJobFactory> factory = () => new OpenTradesPanel(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(new TradeFilterCriteria[]
			{
				TradeFilterCriteria.ForTradeGroupUnion(tradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID)
			}), true);
			this.documentPanelManager.AddDocument(factory, string.Format(ResourceStrings.Lookup(-467546128), tradeGroupUnionObject.Name));
		}

		private void OnTradeGroupUnionOpenPositionsClick(object sender, RoutedEventArgs e)
		{
			TradeGroupUnionObject tradeGroupUnionObject = (TradeGroupUnionObject)((FrameworkElement)sender).DataContext;
			Func<IJobFactory> factory = () => new OpenTradesPanel(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(new TradeFilterCriteria[]
			{
				TradeFilterCriteria.ForTradeGroupUnion(tradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID)
			}), false);
			this.documentPanelManager.AddDocument(factory, string.Format(ResourceStrings.Lookup(-467546217), tradeGroupUnionObject.Name));
		}

		private void OnTradeGroupUnionClosedTradesClick(object sender, RoutedEventArgs e)
		{
			TradeGroupUnionObject tradeGroupUnionObject = (TradeGroupUnionObject)((FrameworkElement)sender).DataContext;
			Func<IJobFactory> factory = () => new ClosedTradesPanelController(this.documentPanelManager, this.PortfolioManagerState, new PortfolioFilter(new TradeFilterCriteria[]
			{
				TradeFilterCriteria.ForTradeGroupUnion(tradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID)
			}));
			this.documentPanelManager.AddDocument(factory, string.Format(ResourceStrings.Lookup(-467546296), tradeGroupUnionObject.Name));
		}

		/// <summary>
		/// The DataContext comes from the Custom grids node, whose items implement IPluginInfo.
		/// The manager receives the factory the plugin creates, not a lambda.
		/// </summary>
		private void OnPluginInfoClick(object sender, RoutedEventArgs e)
		{
			IPluginInfo pluginInfo = (IPluginInfo)((FrameworkElement)sender).DataContext;
			this.documentPanelManager.AddDocument(pluginInfo.CreateJobFactory(this.documentPanelManager, this.PortfolioManagerState), pluginInfo.Name);
		}

		/// <summary>
		/// This handler is shared by the Line charts and Bar charts nodes. Items from both
		/// registries implement IPluginDescriptor.
		/// </summary>
		private void OnPluginClick(object sender, RoutedEventArgs e)
		{
			IPluginDescriptor pluginDescriptor = (IPluginDescriptor)((FrameworkElement)sender).DataContext;
			this.documentPanelManager.AddDocument(pluginDescriptor.CreateFactory(this.documentPanelManager, this.PortfolioManagerState), pluginDescriptor.Name);
		}

		private void OnWatchListQueryClick(object sender, RoutedEventArgs e)
		{
			// The clicked element's DataContext must be a WatchListObject. The query and
			// ticker-columns handlers use the same title resource, so both panels for one watch
			// list get identical titles.
			WatchListObject watchListObject = (WatchListObject)((FrameworkElement)sender).DataContext;
			string title = string.Format(ResourceStrings.Lookup(-467546251), watchListObject.Name);
			Func<IJobFactory> factory = () => new WatchListTickerQuery(this.documentPanelManager, this.PortfolioManagerState, watchListObject.TypeSafeWatchListObjectID);
			this.documentPanelManager.AddDocument(factory, title);
		}

		private void OnWatchListTickerColumnsClick(object sender, RoutedEventArgs e)
		{
			WatchListObject watchListObject = (WatchListObject)((FrameworkElement)sender).DataContext;
			string title = string.Format(ResourceStrings.Lookup(-467546251), watchListObject.Name);
			Func<IJobFactory> factory = () => new TickerColumnSet(this.documentPanelManager, this.PortfolioManagerState, watchListObject.TypeSafeWatchListObjectID);
			this.documentPanelManager.AddDocument(factory, title);
		}

		private void OnWatchListFuturesClick(object sender, RoutedEventArgs e)
		{
			WatchListObject watchListObject = (WatchListObject)((FrameworkElement)sender).DataContext;
			string title = string.Format(ResourceStrings.Lookup(-467546340), watchListObject.Name);
			// Uses its own title format, separate from the query and ticker-columns panels.
			Func<IJobFactory> factory = () => new FuturesWatchListColumns(this.documentPanelManager, this.PortfolioManagerState, watchListObject.TypeSafeWatchListObjectID);
			this.documentPanelManager.AddDocument(factory, title);
		}

		private void OnWatchListIndexClick(object sender, RoutedEventArgs e)
		{
			WatchListObject watchListObject = (WatchListObject)((FrameworkElement)sender).DataContext;
			string title = string.Format(ResourceStrings.Lookup(-467546313), watchListObject.Name);
			Func<IJobFactory> factory = () => new WatchListTickerIndex(this.documentPanelManager, this.PortfolioManagerState, watchListObject.TypeSafeWatchListObjectID);
			this.documentPanelManager.AddDocument(factory, title);
		}

		private void OnRestartDataFeedGroupClick(object sender, RoutedEventArgs e)
		{
			// The clicked group's GroupKey chooses which feed group the notifier restarts.
			// OnClearDataFeedGroupClick passes the same key to clear that group's active security
			// tickets.
			DataFeedGroupInfo dataFeedGroupInfo = (DataFeedGroupInfo)((FrameworkElement)sender).DataContext;
			this.PortfolioManagerState.GetNotifier().RestartGroup(dataFeedGroupInfo.GroupKey);
		}

		private void OnClearDataFeedGroupClick(object sender, RoutedEventArgs e)
		{
			DataFeedGroupInfo dataFeedGroupInfo = (DataFeedGroupInfo)((FrameworkElement)sender).DataContext;
			this.PortfolioManagerState.GetNotifier().ClearActiveSecurityTickets(dataFeedGroupInfo.GroupKey);
		}

		private void OnStatusMessageClick(object sender, RoutedEventArgs e)
		{
			// Here the sender must be a Button, not just any FrameworkElement as in the other
			// handlers. Its StatusMessageObject's Data is captured and passed to the details
			// window.
			Button button = (Button)sender;
			StatusMessageObject statusMessageObject = (StatusMessageObject)button.DataContext;
			DialogLauncher.ShowDialogSafely(() => new StatusMessageDetailsWindow(statusMessageObject.Data), this);
		}
	}
}
