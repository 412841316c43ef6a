/*
 * Lets the user enter a new open futures trade, together with its trade expenses and trading
 * notes. The constructor takes the trade object from the passed collection and builds expense and
 * note sources on the same session. It registers property-change links through several helper
 * classes and applies a default formula, accounts and market before the XAML is loaded. Both save
 * buttons run validators over the trade and its expenses. On success the session is refreshed and
 * the window closes, or it is replaced by a fresh instance of this window on the same collection.
 */
using DevExpress.Xpf.Core;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System.ComponentModel;
using System.Windows;

namespace Views
{
	[ViewName("NewOpenFuturesTrade")]
	public sealed partial class NewOpenFuturesTradeWindow : ManagerWindowBase, IOpenFuturesTradeWindow, IOpenMarginTradeWindow, IOpenTradeWindow, ITradeWindow, INotifyPropertyChanged
	{
		/// <summary>
		/// The collection passed in at construction; OnSaveAndOpenNew reuses it so the next window
		/// edits trades in the same collection.
		/// </summary>
		private readonly IObjectCollection<OpenTradeBaseObject> _xoSessionable;
		/// <summary>
		/// Expense source bound to this window's trade; its TradeExpensesSession supplies the
		/// expense list, adding and deleting.
		/// </summary>
		private readonly TradeExpenseRepository _openTradeBaseObjectSession;
		private readonly TradingNotesDataSource _tradingNoteSession;
		/// <summary>
		/// Built in the constructor from the user object, the trade collection, the trade itself
		/// and the expense and note collections.
		/// </summary>
		private readonly ModelChangeLogger<OpenTradeBaseObject> _tradingNoteToBaseTradeGroup;
		private readonly PropertyChangedLinks _propertyChangedLinks;
		private readonly IBusinessModelState _backingBusinessModelState;
		private readonly TradeStateHolder _backingUserInterfaceState;
		private readonly TradeViewModel _backingCurrencyState;
		/// <summary>
		/// Stays null until the setter is used; until then the getter falls back to the session's
		/// futures ticker controller.
		/// </summary>
		private TickerCollection<FuturesTickerObject, TickerBaseObject> _tickerBaseObject;
		private readonly OpenFuturesTradeObject _openFuturesTradeObject;
		private OutputFieldFormulasList _outputFieldFormulas;
		private MarketObject _marketObject;
		private InstrumentFormulaObject _instrumentFormulaObject;
		/// <summary>
		/// Filled lazily on the first read of InstrumentFormulaObjects and kept for the window's
		/// lifetime.
		/// </summary>
		private ResultList<InstrumentFormulaObject> _instrumentFormulaObjectList;
		private TradeExpenseObject _tradeExpenseObject;
		private TradingNoteObject _tradingNoteObject;

		public NewOpenFuturesTradeWindow(UserSession pMState, IObjectCollection<OpenTradeBaseObject> xoSessionable) : base(pMState, xoSessionable.GetSession())
		{
			// Order matters here: _propertyChangedLinks must exist before the Link calls, and
			// _openFuturesTradeObject must be assigned before the expense and note sources read
			// OpenFuturesTradeObject.
			_backingBusinessModelState = new BusinessModelStateImpl(pMState, Session.GetSession());
			_propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
			_xoSessionable               = xoSessionable;
			// Every trade-facing property (OpenFuturesTradeObject, OpenMarginTradeBaseObject,
			// OpenTradeBaseObject, TradeObject) returns this one instance.
			_openFuturesTradeObject        = xoSessionable.GetByKeys<OpenFuturesTradeObject>();
			_openTradeBaseObjectSession          = new TradeExpenseRepository(Session.GetSession(), false, OpenFuturesTradeObject);
			_tradingNoteSession          = new TradingNotesDataSource(Session.GetSession(), false, OpenFuturesTradeObject);
			_tradingNoteToBaseTradeGroup = OpenTradeQueries.CreateOpenTradeWithRecords(Session.UserObject, xoSessionable, OpenTradeBaseObject, _openTradeBaseObjectSession.TradeExpensesSession, _tradingNoteSession.TradingNotesSession);
			_backingUserInterfaceState = new TradeStateHolder();
			_backingCurrencyState = new TradeViewModel();
			// Needs both CurrencyState and TradeObject, so it runs only after their backing fields
			// are set.
			TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);
			TradeWindowHelpers.LinkTradeWindowProperties(_propertyChangedLinks, this);
			TradeWindowBindings.LinkOpenTradeProperties(_propertyChangedLinks, this);
			OpenFuturesTradeBindings.LinkTradeWindow(_propertyChangedLinks, this);
			TradeWindowBindings.LinkOpenTradeProperties(_propertyChangedLinks, this);
			TradeWindowBindings.LinkTradeExpenseProperties(_propertyChangedLinks, this);
			OpenMarginTradeLinker.LinkOpenMarginTrade(_propertyChangedLinks, this);
			OpenFuturesTradeBindings.LinkFuturesTickFields(_propertyChangedLinks, this);
			// Defaults are applied after all links are registered, so the changes they make pass
			// through the linked notifications.
			TradeWindowHelpers.ApplyFuturesDefaultFormula(this);
			TradeWindowBindings.ApplyDefaultAccounts(this);
			OpenFuturesTradeBindings.SetDefaultMarket(this);
			// Called last so that the XAML bindings first read already populated defaults.
			InitializeComponent();
		}

		/// <summary>
		/// Registers derived properties: a change of SelectedTradeExpenseObject also notifies
		/// IsTradeExpenseObjectSelected, and a change of FuturesTickerAsTickerController also
		/// notifies TickerBaseObjects.
		/// </summary>
		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> graph)
		{
			base.InitializePropertyDependencyTree(graph);
			this.PropertyChangeDependsOn(graph, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
			this.PropertyChangeDependsOn(graph, () => TickerBaseObjects, () => FuturesTickerAsTickerController);
		}

		private void OnCancel(object sender, RoutedEventArgs e)
		{
			// Only Yes closes the window; No leaves it open with the edits intact.
			var messageBoxResult = DXMessageBox.Show(this, "Beenden ohne zu speichern?", "Beenden", MessageBoxButton.YesNo, MessageBoxImage.Question);
			if (messageBoxResult == MessageBoxResult.Yes)
			{
				Close();
			}
		}

		private void OnSaveOnly(object sender, RoutedEventArgs e)
		{
			// The window closes only when validation passed; otherwise the error dialog has
			// already been shown and the user stays in the form.
			var cloned = OnSaveAndCloneTrade();
            if (cloned == true)
            {
				Close();
            }
		}

		private void OnSaveAndOpenNew(object sender, RoutedEventArgs e)
		{
			if (OnSaveAndCloneTrade())
			{
				// The follow-up window gets the same collection and this window's owner, and it is
				// launched before this one closes.
				DialogLauncher.ShowDialogSafely(() => new NewOpenFuturesTradeWindow(PortfolioManagerState, _xoSessionable), Owner);
				Close();
			}
		}

		/// <summary>
		/// Merges the errors of both validators. With none it refreshes the session and returns
		/// true; otherwise it shows the errors and returns false, so callers keep the window open.
		/// </summary>
		private bool OnSaveAndCloneTrade()
		{
			var openFuturesTradeObjectValidator = new OpenFuturesTradeObjectValidator(OpenFuturesTradeObject);
			var tradeExpenseObjectsValidator = new TradeExpenseObjectsValidator(TradeObject);

			var errors = Errors.Merge(
				openFuturesTradeObjectValidator.Errors,
				tradeExpenseObjectsValidator.Errors
				);

			if (!errors.HasErrors)
			{
				Session.GetSession().Refresh();
				return true;
			}
			else
			{
				ValidationDialogs.ShowErrors(this, errors);
			}

			return false;
		}

		private void OnTickerEditorStarted(
			DependencyObject sender,
			DevExpress.Xpf.Editors.ProcessNewValueEventArgs e)
		{
			// Hands the editor's new-value event to the shared futures logic, which decides
			// whether to apply the typed ticker.
			OpenFuturesTradeBindings.ConfirmAndApplyTicker(this, e);
		}

		private void OnRefresh(object sender, System.Windows.RoutedEventArgs e)
		{
			// Recomputes the trade's expenses from the current inputs.
			TradeWindowBindings.RecalculateTradeExpenses(this);
		}

		private void OnDeleteTradeExpense(object sender, RoutedEventArgs e)
		{
			// && short-circuits, so confirmation is asked only when a selected expense passes
			// validation, and removal happens only when both succeed.
			if (
				ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject) &&
				ValidationDialogs.ConfirmAction(this)
				)
			{
				_openTradeBaseObjectSession.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
			}
		}

		private void OnAddTradeExpense(object sender, RoutedEventArgs e)
		{
			// The returned object is not stored; only the call on TradeExpensesSession matters
			// here.
			_openTradeBaseObjectSession.TradeExpensesSession.GetByKeys<TradeExpenseObject>();
		}

		private void OnNewTradingNote(object sender, RoutedEventArgs e)
		{
			// The notes query is built on this window's note source and given to the child dialog,
			// whose owner is this window.
			var tradingNotes = _tradingNoteSession.QueryTradingNotes();
			DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNotes), this);
		}

		private void OnEditTradingNote(object sender, RoutedEventArgs e)
		{
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
			{
				var selection = _tradingNoteSession.BuildTradingNoteSelection(SelectedTradingNoteObject);
				DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, selection), this);
			}
		}

		private void OnDeleteTradingNote(object sender, RoutedEventArgs e)
		{
			if (
				ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject) &&
				ValidationDialogs.ConfirmAction(this)
				)
			{
				_tradingNoteSession.TradingNotesSession.Remove(SelectedTradingNoteObject);
			}
		}

		/// <summary>
		/// Exposes the window as its base type for helpers that work through the trade window
		/// interfaces.
		/// </summary>
		public ManagerWindowBase This => this;

		public IBusinessModelState       BusinessModelState => _backingBusinessModelState;
		public TradeStateHolder    UserInterfaceState => _backingUserInterfaceState;
		public TradeViewModel         CurrencyState      => _backingCurrencyState;
		/// <summary>
		/// This and the following list getters query the session on every read; nothing is cached
		/// here.
		/// </summary>
		public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;
		public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => Session.GetDividends().ActiveAccountObjects;
		public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().OrdinaryMarketObjects;
		/// <summary>
		/// The getter prefers an explicitly set controller. The ReferenceBox argument is evaluated
		/// before SetProperty assigns, so it holds the previous value.
		/// </summary>
		public TickerCollection<FuturesTickerObject, TickerBaseObject> FuturesTickerAsTickerController { get => _tickerBaseObject ?? Session.GetFuturesTickerController(); set => SetProperty(ref _tickerBaseObject, value, () => this.Get(() => FuturesTickerAsTickerController), new ReferenceBox<TickerCollection<FuturesTickerObject, TickerBaseObject>>(FuturesTickerAsTickerController)); }
		/// <summary>
		/// Derived from the current ticker controller, which is why
		/// InitializePropertyDependencyTree links the two.
		/// </summary>
		public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects => FuturesTickerAsTickerController.GetTickers().DatabaseModelObjectCollection;
		public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;
		public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;

		public           OpenFuturesTradeObject                              OpenFuturesTradeObject      => _openFuturesTradeObject;
		/// <summary>
		/// The margin, base and ITradeObject views all return the same futures trade instance.
		/// </summary>
		public           OpenMarginTradeBaseObject                           OpenMarginTradeBaseObject   => OpenFuturesTradeObject;
		public           OpenTradeBaseObject                                 OpenTradeBaseObject         => OpenFuturesTradeObject;
		public           ITradeObject                                        TradeObject                 => OpenFuturesTradeObject;

		public OutputFieldFormulasList OutputFieldFormulas
		{
			get => _outputFieldFormulas;
			// As with the other selection setters, the wrapper is built from the current value
			// before assignment, so it carries the old value.
			set => SetProperty( ref _outputFieldFormulas , value , () => this.Get(() => OutputFieldFormulas), new FormulaOutputHolder<OutputFieldFormulasList>(OutputFieldFormulas) );
		}

		public MarketObject SelectedMarketObject
		{
			get => _marketObject;
			set => SetProperty(ref _marketObject, value, () => this.Get(() => SelectedMarketObject), new MarketObjectWrapper<MarketObject>(SelectedMarketObject));
		}

		public InstrumentFormulaObject SelectedInstrumentFormulaObject
		{
			get => _instrumentFormulaObject;
			set => SetProperty(ref _instrumentFormulaObject, value, () => this.Get(() => SelectedInstrumentFormulaObject), new FormulaChangeLink<InstrumentFormulaObject>(SelectedInstrumentFormulaObject));
		}

		public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects
		{
			get
			{
				if (_instrumentFormulaObjectList == null)
				{
					// The first read queries futures formulas on a new unit of work and buffers
					// them; later reads return the same list even if the data has changed since.
					_instrumentFormulaObjectList = EnumerableExtensions.ToBufferedList(InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false, InstrumentType.Futures));
				}
				return _instrumentFormulaObjectList;
			}
		}

		//TradeExpenses
		public IObjectCollection<TradeExpenseObject> TradeExpensesSession => _openTradeBaseObjectSession.TradeExpensesSession;
		public TradeExpenseObject SelectedTradeExpenseObject
		{
			get => _tradeExpenseObject;
			set => SetProperty(ref _tradeExpenseObject, value, () => this.Get(() => SelectedTradeExpenseObject), new TradeExpenseHolder<TradeExpenseObject>(SelectedTradeExpenseObject));
		}

		/// <summary>
		/// Notifications for this property come from the dependency on SelectedTradeExpenseObject
		/// registered in InitializePropertyDependencyTree.
		/// </summary>
		public bool IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;

		//TradingNotes
		public IObjectCollection<TradingNoteObject> TradingNotesSession => _tradingNoteSession.TradingNotesSession;
		public TradingNoteObject SelectedTradingNoteObject
		{
			get => _tradingNoteObject;
			// Deleting and editing notes act on this value and check it through
			// ValidationDialogs.ValidateObject first.
			set => SetProperty(ref _tradingNoteObject, value, () => this.Get(() => SelectedTradingNoteObject), new SelectedTradingNoteHolder<TradingNoteObject>(SelectedTradingNoteObject));
		}
	}

}
