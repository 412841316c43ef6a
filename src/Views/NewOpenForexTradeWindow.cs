/*
 * Lets the user enter one open forex trade, together with its trade expenses and trading notes,
 * before it is saved. The constructor takes the trade object from the supplied records collection
 * and builds expense and note sources bound to that same trade. It then registers property-change
 * links and applies default formula, accounts and market before building the visual tree. The OK,
 * Save and New, and Cancel buttons decide when the window closes: OK and Save and New only after
 * both validators report no errors, Cancel only after the user confirms.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Editors;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util.PropertyChangedLinker;

namespace Views
{
	[ViewName("NewOpenForexTrade")]
	public sealed partial class NewOpenForexTradeWindow : ManagerWindowBase, IOpenForexTradeWindow, IOpenMarginTradeWindow, IOpenTradeWindow, ITradeWindow, INotifyPropertyChanged
	{
		private readonly IObjectCollection<OpenTradeBaseObject> openTradeRecords;
		private readonly TradeExpenseRepository tradeExpenseRepository;
		private readonly TradingNotesDataSource tradingNotesDataSource;
		private readonly ModelChangeLogger<OpenTradeBaseObject> changeLogger;
		private readonly PropertyChangedLinks propertyChangedLinks;
		private readonly IBusinessModelState businessModelState;
		private readonly TradeStateHolder userInterfaceState;
		private readonly TradeViewModel currencyState;
		/// <summary>
		/// Stays null until a value is assigned; while it is null, the getter falls back to the
		/// session's own currency pair ticker collection.
		/// </summary>
		private TickerCollection<CurrencyPairTickerObject, TickerBaseObject> currencyPairTickers;
		private readonly OpenForexTradeObject openForexTradeObject;
		private OutputFieldFormulasList outputFieldFormulas;
		private MarketObject selectedMarketObject;
		private InstrumentFormulaObject selectedInstrumentFormulaObject;
		private ResultList<InstrumentFormulaObject> instrumentFormulaObjects;
		private TradeExpenseObject selectedTradeExpenseObject;
		private TradingNoteObject selectedTradingNoteObject;

		/// <summary>
		/// Step order matters: the trade field is assigned before the expense and note sources are
		/// built, because they read it through the OpenForexTradeObject property and would
		/// otherwise get null.
		/// </summary>
		public NewOpenForexTradeWindow(UserSession userSession, IObjectCollection<OpenTradeBaseObject> records) : base(userSession, records.GetSession())
		{
			businessModelState = new BusinessModelStateImpl(userSession, Session.GetSession());
			propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
			openTradeRecords = records;
			openForexTradeObject = records.GetByKeys<OpenForexTradeObject>();
			tradeExpenseRepository = new TradeExpenseRepository(Session.GetSession(), false, OpenForexTradeObject);
			tradingNotesDataSource = new TradingNotesDataSource(Session.GetSession(), false, OpenForexTradeObject);
			changeLogger = OpenTradeQueries.CreateOpenTradeWithRecords<OpenTradeBaseObject>(Session.UserObject, records, OpenTradeBaseObject, tradeExpenseRepository.TradeExpensesSession, tradingNotesDataSource.TradingNotesSession);
			userInterfaceState = new TradeStateHolder();
			currencyState = new TradeViewModel();
			// Needs currencyState to be set already, since CurrencyState just returns that field.
			TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);
			TradeWindowHelpers.LinkTradeWindowProperties(propertyChangedLinks, this);
			TradeWindowBindings.LinkOpenTradeProperties(propertyChangedLinks, this);
			ForexTradeBindings.BindSelectedMarket(propertyChangedLinks, this);
			TradeWindowBindings.LinkOpenTradeProperties(propertyChangedLinks, this);
			TradeWindowBindings.LinkTradeExpenseProperties(propertyChangedLinks, this);
			OpenMarginTradeLinker.LinkOpenMarginTrade(propertyChangedLinks, this);
			ForexTradeBindings.BindLotSize(propertyChangedLinks, this);
			// The defaults are applied after every link is registered, so changes they make go
			// through the links instead of bypassing them. InitializeComponent runs last, so
			// bindings first read a fully populated window.
			TradeWindowHelpers.ApplyForexDefaultFormula(this);
			TradeWindowBindings.ApplyDefaultAccounts(this);
			ForexTradeBindings.ApplyDefaultMarket(this);
			InitializeComponent();
		}

		/// <summary>
		/// Declares derived properties, so that a change to the source property also raises a
		/// change for the property computed from it.
		/// </summary>
		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
		{
			base.InitializePropertyDependencyTree(tree);
			// IsTradeExpenseObjectSelected is computed from the selected expense, so it would keep
			// a stale value without this entry.
			this.PropertyChangeDependsOn(tree, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
			this.PropertyChangeDependsOn(tree, () => TickerBaseObjects, () => CurrencyPairTickerAsTickerController);
		}

		private void OnCancelClick(object sender, RoutedEventArgs e)
		{
			// Only a Yes answer closes the window; any other result leaves the trade in progress
			// open.
			if (DevExpress.Xpf.Core.DXMessageBox.Show(this, ResourceStrings.Lookup(-467651953), ResourceStrings.Lookup(-467651917), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				Close();
			}
		}

		private void OnOkClick(object sender, RoutedEventArgs e)
		{
			if (ValidateAndCommit())
			{
				Close();
			}
		}

		/// <summary>
		/// Both validators run and their errors are merged, so the user sees trade and expense
		/// problems in one dialog. On success the session is refreshed and true is returned; on
		/// failure the errors are shown and false tells the caller to keep the window open.
		/// </summary>
		private bool ValidateAndCommit()
		{
			global::PortfolioManager.Validation.Validator.DatabaseModel.OpenForexTradeObjectValidator openForexTradeObjectValidator = new global::PortfolioManager.Validation.Validator.DatabaseModel.OpenForexTradeObjectValidator(OpenForexTradeObject);
			global::PortfolioManager.Validation.Validator.DatabaseModel.TradeExpenseObjectsValidator tradeExpenseObjectsValidator = new global::PortfolioManager.Validation.Validator.DatabaseModel.TradeExpenseObjectsValidator(TradeObject);
			global::PortfolioManager.Util.Errors errors = global::PortfolioManager.Util.Errors.Merge(openForexTradeObjectValidator.Errors, tradeExpenseObjectsValidator.Errors);
			if (!errors.HasErrors)
			{
				Session.GetSession().Refresh();
				return true;
			}
			ValidationDialogs.ShowErrors(this, errors);
			return false;
		}

		private void OnTickerProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
		{
			ForexTradeBindings.ConfirmAndCreateTrade(this, e);
		}

		private void OnRecalculateExpensesClick(object sender, RoutedEventArgs e)
		{
			TradeWindowBindings.RecalculateTradeExpenses(this);
		}

		/// <summary>
		/// Removal needs both a valid selected expense and a confirmed prompt; if either check
		/// fails, the expenses session is left unchanged.
		/// </summary>
		private void OnDeleteTradeExpenseClick(object sender, RoutedEventArgs e)
		{
			if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject) && ValidationDialogs.ConfirmAction(this))
			{
				tradeExpenseRepository.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
			}
		}

		private void OnAddTradeExpenseClick(object sender, RoutedEventArgs e)
		{
			// The returned expense is not stored or selected here; only the call on the expenses
			// session takes place.
			tradeExpenseRepository.TradeExpensesSession.GetByKeys<TradeExpenseObject>();
		}

		private void OnNewTradingNoteClick(object sender, RoutedEventArgs e)
		{
			// The note query is built before the dialog is shown, and the lambda defers creating
			// the window to DialogLauncher.
			IObjectSet<TradingNoteObject> tradingNotes = tradingNotesDataSource.QueryTradingNotes();
			DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNotes), this);
		}

		private void OnEditTradingNoteClick(object sender, RoutedEventArgs e)
		{
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
			{
				// Wraps the chosen note in a selection source, so the edit window works on that
				// one note from this window's note session.
				IModelSource<TradingNoteObject, TradingNoteObject> tradingNoteSelection = tradingNotesDataSource.BuildTradingNoteSelection(SelectedTradingNoteObject);
				DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, tradingNoteSelection), this);
			}
		}

		private void OnDeleteTradingNoteClick(object sender, RoutedEventArgs e)
		{
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject) && ValidationDialogs.ConfirmAction(this))
			{
				tradingNotesDataSource.TradingNotesSession.Remove(SelectedTradingNoteObject);
			}
		}

		private void OnSaveAndNewClick(object sender, RoutedEventArgs e)
		{
			if (ValidateAndCommit())
			{
				// Opens the next entry window on the same records collection and gives it this
				// window's Owner, not this window, so it is not tied to the window that is being
				// closed.
				DialogLauncher.ShowDialogSafely(() => new NewOpenForexTradeWindow(PortfolioManagerState, openTradeRecords), Owner);
				Close();
			}
		}

		/// <summary>
		/// Exposes the window as its base type for helpers that receive it through one of the trade
		/// window interfaces.
		/// </summary>
		public ManagerWindowBase This
		{
			get { return this; }
		}

		public IBusinessModelState BusinessModelState
		{
			get { return businessModelState; }
		}

		public TradeStateHolder UserInterfaceState
		{
			get { return userInterfaceState; }
		}

		public TradeViewModel CurrencyState
		{
			get { return currencyState; }
		}

		public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects
		{
			// Each of these list getters reads the session again on every call instead of caching
			// the list.
			get { return Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection; }
		}

		public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects
		{
			get { return Session.GetDividends().ActiveAccountObjects; }
		}

		public ReadOnlyCustomBindingList<MarketObject> MarketObjects
		{
			get { return Session.GetMarketCatalog().FxMarketObjects; }
		}

		public TickerCollection<CurrencyPairTickerObject, TickerBaseObject> CurrencyPairTickerAsTickerController
		{
			// Returns the session default while no collection has been assigned; assigning null
			// later restores that fallback.
			get { return currencyPairTickers ?? Session.GetCurrencyPairTickerBases(); }
			set { this.SetProperty(ref currencyPairTickers, value, () => this.Get(() => CurrencyPairTickerAsTickerController), new CurrencyPairTickersHolder<TickerCollection<CurrencyPairTickerObject, TickerBaseObject>>(CurrencyPairTickerAsTickerController)); }
		}

		public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects
		{
			// Derived from CurrencyPairTickerAsTickerController, which is why the dependency tree
			// links the two.
			get { return CurrencyPairTickerAsTickerController.GetTickers().DatabaseModelObjectCollection; }
		}

		public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects
		{
			get { return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection; }
		}

		public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects
		{
			get { return Session.GetTaxLots().ActiveTradeGroupObjects; }
		}

		public OpenForexTradeObject OpenForexTradeObject
		{
			get { return openForexTradeObject; }
		}

		/// <summary>
		/// This property and the next two return the same forex trade under the base types the
		/// implemented interfaces require, so every helper works on the one object.
		/// </summary>
		public OpenMarginTradeBaseObject OpenMarginTradeBaseObject
		{
			get { return OpenForexTradeObject; }
		}

		public OpenTradeBaseObject OpenTradeBaseObject
		{
			get { return OpenForexTradeObject; }
		}

		public ITradeObject TradeObject
		{
			get { return OpenForexTradeObject; }
		}

		public OutputFieldFormulasList OutputFieldFormulas
		{
			get { return outputFieldFormulas; }
			set { this.SetProperty(ref outputFieldFormulas, value, () => this.Get(() => OutputFieldFormulas), new FormulaOutputHolder<OutputFieldFormulasList>(OutputFieldFormulas)); }
		}

		public MarketObject SelectedMarketObject
		{
			get { return selectedMarketObject; }
			set { this.SetProperty(ref selectedMarketObject, value, () => this.Get(() => SelectedMarketObject), new MarketObjectWrapper<MarketObject>(SelectedMarketObject)); }
		}

		public InstrumentFormulaObject SelectedInstrumentFormulaObject
		{
			get { return selectedInstrumentFormulaObject; }
			set { this.SetProperty(ref selectedInstrumentFormulaObject, value, () => this.Get(() => SelectedInstrumentFormulaObject), new FormulaChangeLink<InstrumentFormulaObject>(SelectedInstrumentFormulaObject)); }
		}

		/// <summary>
		/// Loaded lazily on first read from a new unit of work, limited to the Forex instrument
		/// type, and kept for the window's lifetime. Formulas added after that first read do not
		/// appear until another window is opened.
		/// </summary>
		public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects
		{
			get
			{
				if (instrumentFormulaObjects == null)
				{
					instrumentFormulaObjects = EnumerableExtensions.ToBufferedList<InstrumentFormulaObject>(InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false, InstrumentType.Forex));
				}
				return instrumentFormulaObjects;
			}
		}

		public IObjectCollection<TradeExpenseObject> TradeExpensesSession
		{
			get { return tradeExpenseRepository.TradeExpensesSession; }
		}

		public TradeExpenseObject SelectedTradeExpenseObject
		{
			get { return selectedTradeExpenseObject; }
			set { this.SetProperty(ref selectedTradeExpenseObject, value, () => this.Get(() => SelectedTradeExpenseObject), new TradeExpenseHolder<TradeExpenseObject>(SelectedTradeExpenseObject)); }
		}

		public bool IsTradeExpenseObjectSelected
		{
			// False whenever no expense row is selected; the dependency tree declared above raises
			// change notifications for it.
			get { return SelectedTradeExpenseObject != null; }
		}

		public IObjectCollection<TradingNoteObject> TradingNotesSession
		{
			get { return tradingNotesDataSource.TradingNotesSession; }
		}

		public TradingNoteObject SelectedTradingNoteObject
		{
			get { return selectedTradingNoteObject; }
			set { this.SetProperty(ref selectedTradingNoteObject, value, () => this.Get(() => SelectedTradingNoteObject), new SelectedTradingNoteHolder<TradingNoteObject>(SelectedTradingNoteObject)); }
		}
	}
}
