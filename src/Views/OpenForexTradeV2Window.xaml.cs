/*
 * Edits one open forex trade in a WPF window: the constructor builds the trade-expense repository,
 * trading-notes source and change logger over the inherited session, then registers every
 * property-change link before the XAML is loaded. The button handlers work on those two
 * collections, asking for a Yes/No answer before any removal, while Save merges the trade and
 * expense validation errors and closes only when there are none. The properties expose the current
 * trade under several base types and list lookups from the session for the XAML bindings. Each
 * selection setter goes through SetProperty with a holder built from the value it replaces.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Views
{
	/// <summary>
	/// Interaction logic for OpenForexTradeV2Window.xaml
	/// </summary>
	[ViewName("EditOpenForexTrade")]
	public sealed partial class OpenForexTradeWindow :
		ManagerWindowBase,
		IOpenForexTradeWindow,
		IOpenMarginTradeWindow,
		IOpenTradeWindow,
		ITradeWindow,
		INotifyPropertyChanged
	{
		/// <summary>
		/// Source of the edited trade; OpenForexTradeObject, OpenTradeBaseObject and TradeObject
		/// each read Current() from it on every access.
		/// </summary>
		private readonly IPersistentObjectSet<OpenForexTradeObject> openForexTradeObjects;
		private readonly TradeExpenseRepository tradeExpenseRepository;
		private readonly TradingNotesDataSource tradingNotesDataSource;
		private readonly ModelChangeLogger<OpenForexTradeObject> modelChangeLogger;
		private readonly PropertyChangedLinks propertyChangedLinks;
		private readonly IBusinessModelState businessModelState;
		private readonly TradeStateHolder userInterfaceState;
		private readonly TradeViewModel currencyState;
		private TickerCollection<CurrencyPairTickerObject, TickerBaseObject> currencyPairTickerAsTickerController;
		private OutputFieldFormulasList outputFieldFormulas;
		private MarketObject selectedMarketObject;
		private InstrumentFormulaObject selectedInstrumentFormulaObject;
		private ResultList<InstrumentFormulaObject> instrumentFormulaObjects;
		private TradeExpenseObject selectedTradeExpenseObject;
		private TradingNoteObject selectedTradingNoteObject;
			
		public OpenForexTradeWindow(UserSession session, IPersistentObjectSet<OpenForexTradeObject> openForexTradeObjects)
			: base(session, openForexTradeObjects.GetSession())
		{
			// Session is inherited and is used only here, after the base constructor has run.
			this.businessModelState = new BusinessModelStateImpl(session, Session.GetSession());
			// Created before the link helpers below, because each of them registers its links into
			// this object; RaisePropertyChanged is the callback they use to notify.
			this.propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);

			this.openForexTradeObjects = openForexTradeObjects;
			// Both of these read OpenForexTradeObject, so the trade set must already be assigned
			// above.
			this.tradeExpenseRepository =
				new TradeExpenseRepository(Session.GetSession(), false, OpenForexTradeObject);
			this.tradingNotesDataSource =
				new TradingNotesDataSource(Session.GetSession(), false, OpenForexTradeObject);

			// Receives the expense and notes sessions, so it must come after the repository and
			// the notes source exist.
			this.modelChangeLogger = OpenTradeQueries.CreateOpenTradeWithRecords<OpenForexTradeObject>(
				Session.UserObject,
				openForexTradeObjects,
				openForexTradeObjects.Current(),
				tradeExpenseRepository.TradeExpensesSession,
				tradingNotesDataSource.TradingNotesSession);

			this.userInterfaceState = new TradeStateHolder();
			this.currencyState = new TradeViewModel();

			// Reads CurrencyState, so it must run after the view model is created.
			TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);

			TradeWindowHelpers.LinkTradeWindowProperties(propertyChangedLinks, this);
			TradeWindowBindings.LinkOpenTradeProperties(propertyChangedLinks, this);
			ForexTradeBindings.BindSelectedMarket(propertyChangedLinks, this);
			OpenTradeQuantityBinder.BindOpenTradeQuantity(propertyChangedLinks, this);
			TradeWindowBindings.LinkTradeExpenseProperties(propertyChangedLinks, this);
			OpenMarginTradeLinker.LinkOpenMarginTrade(propertyChangedLinks, this);
			ForexTradeBindings.BindLotSize(propertyChangedLinks, this);
			TradeWindowHelpers.ApplyForexDefaultFormula(this);

			// Assigned through the setter once the links exist, so any link registered for
			// SelectedMarketObject, as by BindSelectedMarket, sees this first value.
			SelectedMarketObject = OpenForexTradeObject.TickerBaseObject.MarketObject;

			TradeFormStateUpdater.ApplyCurrencyConversionState(CurrencyState, UserInterfaceState);

			// Called last, so the XAML bindings attach to a window whose state and links are
			// complete.
			this.InitializeComponent();
		}
			
		/// <summary>
		/// Declares which properties must be re-raised when another one changes; the base entries
		/// are added first.
		/// </summary>
		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
		{
			base.InitializePropertyDependencyTree(propertyDependencyTree);
			
			// IsTradeExpenseObjectSelected has no field of its own, so it is re-raised whenever
			// SelectedTradeExpenseObject changes.
			this.PropertyChangeDependsOn(propertyDependencyTree,
				() => IsTradeExpenseObjectSelected,
				() => SelectedTradeExpenseObject);

			// TickerBaseObjects is read from the ticker controller, so replacing the controller
			// re-raises the list.
			this.PropertyChangeDependsOn(propertyDependencyTree,
				() => TickerBaseObjects,
				() => CurrencyPairTickerAsTickerController);
		}
			
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxResult w = DXMessageBox.Show(
				this,
				"Do you really want to cancel?",
				"Cancel Question",
				MessageBoxButton.YesNo,
				MessageBoxImage.Question);
			// Only Yes closes; No leaves the window and its edits open.
			if (w == MessageBoxResult.Yes) Close();
		}

		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			// Both validators are created on each click, so they check the trade and its expenses
			// as they stand at that moment.
			var openForexTradeObjectValidator = new OpenForexTradeObjectValidator(OpenForexTradeObject);

			var tradeExpenseObjectValidator = new TradeExpenseObjectsValidator(TradeObject);

			// Merging lets one dialog show the trade errors and the expense errors together.
			Errors con = Errors.Merge(new IReadOnlyErrors[] { openForexTradeObjectValidator.Errors, tradeExpenseObjectValidator.Errors });

			// The session is refreshed and the window closed only when the merged set has no
			// errors; otherwise the window stays open.
			if (!con.HasErrors)
			{
				Session.GetSession().Refresh();
				
				Close();
			}

			else
			{
				ValidationDialogs.ShowErrors(this, con);
			}
		}

		private void RateOnOpenProcessNewValueHandler(DependencyObject sender, ProcessNewValueEventArgs e)
		{
			ForexTradeBindings.ConfirmAndCreateTrade(this, e);
		}

		private void RecalculateExpensesButton_Click(object sender, RoutedEventArgs e)
		{
			TradeWindowBindings.RecalculateTradeExpenses(this);
		}
		
		private void TradeExpenseSplitButton_OnClick_NewTradeExpenseObject(
			object sender,
			RoutedEventArgs eventArgs) 
		{
			tradeExpenseRepository.TradeExpensesSession.GetByKeys<TradeExpenseObject>(Array.Empty<object>());
		}
			
		private void TradeExpenseSplitButton_OnClick_RemoveTradeExpenseObject(
			object sender,
			RoutedEventArgs eventArgs)
		{
			// && short-circuits, so the confirmation is asked only after the selection passes
			// validation, and removal needs both.
			if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject) && ValidationDialogs.ConfirmAction(this))
			{
				tradeExpenseRepository.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
			}
		}

		private void NewTradingNoteButton_Click(object sender, RoutedEventArgs e)
		{
			// The notes are queried on each click and handed to the new-note dialog.
			IObjectSet<TradingNoteObject> tradingNotes = tradingNotesDataSource.QueryTradingNotes();

			DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNotes), this);
		}

		private void EditTradingNoteButton_Click(object sender, RoutedEventArgs e)
		{
			// The edit dialog opens only for a selection that validates; it gets a source built
			// for that single note.
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
			{
				IModelSource<TradingNoteObject, TradingNoteObject> tradingNoteSelection =
					tradingNotesDataSource.BuildTradingNoteSelection(SelectedTradingNoteObject);

				DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, tradingNoteSelection), this);
			}
		}
		
		private void RemoveMatchedTradeSplitButton_OnClick(
			object sender,
			RoutedEventArgs routedEventArgs)
		{
			// Removes the selected trading note from the notes session, after the same validation
			// and confirmation as the expense removal.
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject) && ValidationDialogs.ConfirmAction(this)) {
				tradingNotesDataSource.TradingNotesSession.Remove(SelectedTradingNoteObject);
			}
		}
		
		/// <summary>
		/// Returns the window itself as ManagerWindowBase, for helpers that take the window through
		/// its interfaces.
		/// </summary>
		public ManagerWindowBase This => this;
		
		public IBusinessModelState BusinessModelState => businessModelState;
		
		public TradeStateHolder UserInterfaceState => userInterfaceState;
		
		public TradeViewModel CurrencyState => currencyState;
		
		/// <summary>
		/// These list properties are read from the session on every get and are not cached.
		/// </summary>
		public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;
		
		public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => Session.GetDividends().ActiveAccountObjects;
		
		public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().FxMarketObjects;

		public TickerCollection<CurrencyPairTickerObject, TickerBaseObject> CurrencyPairTickerAsTickerController
		{
			get
			{
				// While the field is null, the getter returns the session's currency-pair ticker
				// bases.
				return currencyPairTickerAsTickerController ?? Session.GetCurrencyPairTickerBases();
			}

			set
			{
				// The holder argument calls the getter before SetProperty runs, so it wraps the
				// value being replaced, or the session fallback when the field is still null; the
				// other setters build their holders the same way.
				SetProperty(
					ref currencyPairTickerAsTickerController,
					value,
					() => this.Get(() => CurrencyPairTickerAsTickerController),
					new CurrencyPairTickersHolder<TickerCollection<CurrencyPairTickerObject, TickerBaseObject>>(CurrencyPairTickerAsTickerController));
			}
		}
		
		/// <summary>
		/// Depends on the controller above, which is why the dependency tree re-raises it.
		/// </summary>
		public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects => CurrencyPairTickerAsTickerController.GetTickers().DatabaseModelObjectCollection;

		public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects =>
			Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

		public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects =>
			Session.GetTaxLots().ActiveTradeGroupObjects;

		/// <summary>
		/// The four trade properties return the same Current() item, typed for the different window
		/// interfaces.
		/// </summary>
		public OpenForexTradeObject OpenForexTradeObject => openForexTradeObjects.Current();
		
		public OpenMarginTradeBaseObject OpenMarginTradeBaseObject => OpenForexTradeObject;
		
		public OpenTradeBaseObject OpenTradeBaseObject => openForexTradeObjects.Current();

		public ITradeObject TradeObject => openForexTradeObjects.Current();

		public OutputFieldFormulasList OutputFieldFormulas
		{
			get { return outputFieldFormulas; }
			set
			{
				SetProperty(
					ref outputFieldFormulas,
					value,
					() => this.Get(() => OutputFieldFormulas),
					new FormulaOutputHolder<OutputFieldFormulasList>(OutputFieldFormulas));
			}
		}
		
		public MarketObject SelectedMarketObject
		{
			get { return selectedMarketObject; }
			set
			{
				SetProperty(
					ref selectedMarketObject,
					value,
					() => this.Get(() => SelectedMarketObject),
					new MarketObjectWrapper<MarketObject>(SelectedMarketObject));
			}
		}
			
		public InstrumentFormulaObject SelectedInstrumentFormulaObject
		{
			get { return selectedInstrumentFormulaObject; }
			set
			{
				SetProperty(
					ref selectedInstrumentFormulaObject, 
					value,
					() => this.Get(() => SelectedInstrumentFormulaObject),
					new FormulaChangeLink<InstrumentFormulaObject>(SelectedInstrumentFormulaObject));
			}
		}
		
		/// <summary>
		/// Built on first read with a new unit of work and cached in the field; later reads return
		/// the same list and never query again.
		/// </summary>
		public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects =>
			instrumentFormulaObjects ?? (instrumentFormulaObjects =
				EnumerableExtensions.ToBufferedList<InstrumentFormulaObject>(
					InstrumentFormulaStore.FindByInstrumentType(
						Session.GetSession().CreateUnitOfWork(),
						false, InstrumentType.Forex)));
		
		public IObjectCollection<TradeExpenseObject> TradeExpensesSession =>
			tradeExpenseRepository.TradeExpensesSession;
		
		public TradeExpenseObject SelectedTradeExpenseObject
		{
			get { return selectedTradeExpenseObject; }
			set
			{
				SetProperty(
					ref selectedTradeExpenseObject,
					value,
					() => this.Get(() => SelectedTradeExpenseObject),
					new TradeExpenseHolder<TradeExpenseObject>(SelectedTradeExpenseObject));
			}
		}

		/// <summary>
		/// Re-raised through the dependency declared in InitializePropertyDependencyTree.
		/// </summary>
		public bool IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;

		public bool FullEdit => TradeWindowHelpers.HasNoCloseTradeQuantities(OpenTradeBaseObject);

		/// <summary>
		/// Counts the quantity records: with one record this is false, and with two or more it is
		/// true.
		/// </summary>
		public bool HasBeenAdjusted => OpenTradeBaseObject.OpenTradeQuantityObjects.Count > 1;
		
		public IObjectCollection<TradingNoteObject> TradingNotesSession =>
			tradingNotesDataSource.TradingNotesSession;

		public TradingNoteObject SelectedTradingNoteObject
		{
			get { return selectedTradingNoteObject; }
			set
			{
				SetProperty(
					ref selectedTradingNoteObject,
					value,
					() => this.Get(() => SelectedTradingNoteObject),
					new SelectedTradingNoteHolder<TradingNoteObject>(SelectedTradingNoteObject));
			}
		}
	}
}
