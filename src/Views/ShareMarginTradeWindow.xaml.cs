/*
 * Drives a window that edits an existing open share margin trade together with its trade expenses
 * and trading notes. The constructor builds an expense repository and a notes data source against
 * the current trade and passes their sessions into a change logger. It then registers
 * property-change links through several helper classes and applies defaults before loading the
 * XAML. Properties expose session lookup lists and the current trade under several interface
 * types, and raise notifications through SetProperty. Button handlers validate the trade and its
 * expenses before refreshing and closing, and add, edit or remove notes and expenses in their
 * session collections.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views {
    [ViewName("EditOpenShareMarginTrade")]
    public sealed partial class EditOpenShareMarginTradeWindow : ManagerWindowBase, IOpenShareMarginTradeWindow, IOpenMarginTradeWindow, IOpenTradeWindow, ITradeWindow, INotifyPropertyChanged {
        /// <summary>
        /// Its Current() is the trade being edited; every trade-typed property below reads through
        /// it, so they all refer to the same object.
        /// </summary>
        private readonly IPersistentObjectSet<OpenShareMarginTradeObject> _openShareMarginTradeObjectSession;

        /// <summary>
        /// Owns the expense collection for the current trade, exposed as TradeExpensesSession and
        /// used by the expense handlers.
        /// </summary>
        private readonly TradeExpenseRepository _openTradeControllerInternal;
        /// <summary>
        /// Owns the notes collection for the current trade, used by the note handlers for querying,
        /// selection and removal.
        /// </summary>
        private readonly TradingNotesDataSource _tradingNoteControllerInternal;

        /// <summary>
        /// Created from the object set, its current trade and both record sessions, so it needs the
        /// repository and data source to exist first.
        /// </summary>
        private readonly ModelChangeLogger<OpenShareMarginTradeObject> _selectedOpenShareMarginTradeObjectSession;
        /// <summary>
        /// Its callback is RaisePropertyChanged; the helper Link calls in the constructor register
        /// on this list.
        /// </summary>
        private readonly PropertyChangedLinks _propertyChangedPropertyNameLinkerList;
        private readonly IBusinessModelState _businessModelState;
        private readonly TradeStateHolder _userInterfaceState;
        private readonly TradeViewModel _currencyState;

        /// <summary>
        /// Null until set; the getter then falls back to the session's stock ticker controller.
        /// </summary>
        private TickerCollection<StockTickerObject, TickerBaseObject> _stockTickerAsTickerController;
        private OutputFieldFormulasList _outputFieldFormulas;

        private MarketObject _selectedMarket;
        private InstrumentFormulaObject _selectedShareFormulaObject;
        private ResultList<InstrumentFormulaObject> _shareFormulaObjects;
        private TradeExpenseObject _selectedTradeExpenseObject;
        private TradingNoteObject _selectedTradingNoteObject;

        /// <summary>
        /// Order matters here: state objects first, then links, then defaults, then
        /// InitializeComponent, so bindings load against configured state.
        /// </summary>
        public EditOpenShareMarginTradeWindow(UserSession userSession, IPersistentObjectSet<OpenShareMarginTradeObject> shareMarginTradeObjectSession) : base(userSession, shareMarginTradeObjectSession.GetSession()) {
            _businessModelState = new BusinessModelStateImpl(userSession, Session.GetSession());
            _propertyChangedPropertyNameLinkerList = new PropertyChangedLinks(RaisePropertyChanged);

            // set objects
            _openShareMarginTradeObjectSession = shareMarginTradeObjectSession;
            // Reads OpenShareMarginTradeObject, which goes through the object set, so the set must
            // already be assigned above.
            _openTradeControllerInternal = new TradeExpenseRepository(Session.GetSession(), false, OpenShareMarginTradeObject);
            _tradingNoteControllerInternal = new TradingNotesDataSource(Session.GetSession(), false, OpenShareMarginTradeObject);
            // Must follow the two lines above because it takes both their sessions.
            _selectedOpenShareMarginTradeObjectSession = OpenTradeQueries.CreateOpenTradeWithRecords<OpenShareMarginTradeObject>(Session.UserObject, shareMarginTradeObjectSession, shareMarginTradeObjectSession.Current(), _openTradeControllerInternal.TradeExpensesSession, _tradingNoteControllerInternal.TradingNotesSession);
            _userInterfaceState = new TradeStateHolder();
            _currencyState = new TradeViewModel();

            // other stuff
            TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);

            // Linking
            TradeWindowHelpers.LinkTradeWindowProperties(_propertyChangedPropertyNameLinkerList, this);
            TradeWindowBindings.LinkOpenTradeProperties(_propertyChangedPropertyNameLinkerList, this);
            EditorHelper.LinkEditorProperties(_propertyChangedPropertyNameLinkerList, this);
            OpenTradeQuantityBinder.BindOpenTradeQuantity(_propertyChangedPropertyNameLinkerList, this);
            TradeWindowBindings.LinkTradeExpenseProperties(_propertyChangedPropertyNameLinkerList, this);
            OpenMarginTradeLinker.LinkOpenMarginTrade(_propertyChangedPropertyNameLinkerList, this);
            // Runs after all links are registered, so any change this default causes passes
            // through them.
            TradeWindowHelpers.ApplyShareMarginDefaultFormula(this);

            // Configuring objects
            SelectedMarketObject = OpenShareMarginTradeObject.TickerBaseObject.MarketObject;
            // Runs after the account, currency and market were applied, so it sees their final
            // values.
            TradeFormStateUpdater.ApplyCurrencyConversionState(CurrencyState, UserInterfaceState);

            // Loading view
            InitializeComponent();
        }

        /// <summary>
        /// After the inherited dependencies, it declares that IsTradeExpenseObjectSelected follows
        /// SelectedTradeExpenseObject and TickerBaseObjects follows StockTickerAsTickerController.
        /// Changing either source then also notifies the derived property.
        /// </summary>
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree) {
            base.InitializePropertyDependencyTree(propertyDependencyTree);
            this.PropertyChangeDependsOn<bool, TradeExpenseObject>(propertyDependencyTree, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
            this.PropertyChangeDependsOn<ReadOnlyCustomBindingList<TickerBaseObject>, TickerCollection<StockTickerObject, TickerBaseObject>>(propertyDependencyTree, () => TickerBaseObjects, () => StockTickerAsTickerController);
        }
         
        /// <summary>
        /// Returns the window itself typed as its base class.
        /// </summary>
        public ManagerWindowBase This => this;
        public IBusinessModelState BusinessModelState => _businessModelState;
        public TradeStateHolder UserInterfaceState => _userInterfaceState;
        public TradeViewModel CurrencyState => _currencyState;

        /// <summary>
        /// These lookup lists are read from the session on each get; this class keeps no copy of
        /// them.
        /// </summary>
        public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;
        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => Session.GetDividends().ActiveAccountObjects;

        public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().OrdinaryMarketObjects;
        public TickerCollection<StockTickerObject, TickerBaseObject> StockTickerAsTickerController {
            // If nothing was ever set, the session controller is returned. Setting null makes the
            // getter fall back to it again.
            get => _stockTickerAsTickerController ?? Session.GetStockTickerController();
            set => SetProperty(ref _stockTickerAsTickerController, value, () => StockTickerAsTickerController);
        }
        /// <summary>
        /// Recomputed from whichever controller is current; the dependency declared above notifies
        /// it when the controller changes.
        /// </summary>
        public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects => StockTickerAsTickerController.GetTickers().DatabaseModelObjectCollection;
        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;
        public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;

        /// <summary>
        /// This and the next three properties are views of the same Current() object under
        /// different types.
        /// </summary>
        public OpenShareMarginTradeObject OpenShareMarginTradeObject => _openShareMarginTradeObjectSession.Current();
        public OpenMarginTradeBaseObject OpenMarginTradeBaseObject => OpenShareMarginTradeObject;
        public OpenTradeBaseObject OpenTradeBaseObject => _openShareMarginTradeObjectSession.Current();
        public ITradeObject TradeObject => _openShareMarginTradeObjectSession.Current();
        public OutputFieldFormulasList OutputFieldFormulas {
            get => _outputFieldFormulas;
            set => SetProperty(ref _outputFieldFormulas, value, () => OutputFieldFormulas);
        }

        public MarketObject SelectedMarketObject {
            get => _selectedMarket;
            set => SetProperty(ref _selectedMarket, value, () => SelectedMarketObject);
        }
        public InstrumentFormulaObject SelectedInstrumentFormulaObject {
            get => _selectedShareFormulaObject;
            set => SetProperty(ref _selectedShareFormulaObject, value, () => SelectedInstrumentFormulaObject);
        }

        /// <summary>
        /// Loaded once on first read with a new unit of work; later reads return the same buffered
        /// list.
        /// </summary>
        public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects {
            get {
                if (_shareFormulaObjects == null) {
                    // Only share margin formulas are listed, matching the share margin instrument this
                    // window edits.
                    _shareFormulaObjects = EnumerableExtensions.ToBufferedList<InstrumentFormulaObject>(InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false, InstrumentType.ShareMargin));
                }
                return _shareFormulaObjects;
            }
        }

        public IObjectCollection<TradeExpenseObject> TradeExpensesSession => _openTradeControllerInternal.TradeExpensesSession;

        public TradeExpenseObject SelectedTradeExpenseObject {
            get => _selectedTradeExpenseObject;
            set => SetProperty(ref _selectedTradeExpenseObject, value, () => SelectedTradeExpenseObject);
        }
        /// <summary>
        /// True once an expense row is selected, false when the selection is cleared.
        /// </summary>
        public bool IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;


        public IObjectCollection<TradingNoteObject> TradingNotesSession => _tradingNoteControllerInternal.TradingNotesSession;
        public TradingNoteObject SelectedTradingNoteObject {
            get => _selectedTradingNoteObject;
            set => SetProperty(ref _selectedTradingNoteObject, value, () => SelectedTradingNoteObject);
        }

        /// <summary>
        /// Not cached; each read asks the helper again about the current trade's quantities.
        /// </summary>
        public bool FullEdit => TradeWindowHelpers.HasNoCloseTradeQuantities(OpenTradeBaseObject);
        /// <summary>
        /// Counts open quantity records: 0 or 1 gives false, 2 or more gives true.
        /// </summary>
        public bool HasBeenAdjusted => OpenTradeBaseObject.OpenTradeQuantityObjects.Count > 1;

        /// <summary>
        /// Validates the trade and its expenses and merges both error sets. The session is
        /// refreshed and the window closed only when the merged set has no errors; otherwise the
        /// errors are shown and the window stays open with its edits.
        /// </summary>
        private void OnClickOk(object obj, RoutedEventArgs args) {
            OpenShareMarginTradeObjectValidator openShareMarginTradeObjectValidator = new OpenShareMarginTradeObjectValidator(OpenShareMarginTradeObject);
            TradeExpenseObjectsValidator tradeExpenseObjectValidator = new TradeExpenseObjectsValidator(TradeObject);

            Errors allErrors = PortfolioManager.Util.Errors.Merge(openShareMarginTradeObjectValidator.Errors, tradeExpenseObjectValidator.Errors);
            if (!allErrors.HasErrors) {
                Session.GetSession().Refresh();
                Close();
            } else {
                ValidationDialogs.ShowErrors(this, allErrors);
            }
        }

        /// <summary>
        /// Hands the editor's new-value event to the shared helper, with this window as context.
        /// </summary>
        private void ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e) {
            EditorHelper.ProcessNewEditorValue(this, e);
        }

        /// <summary>
        /// Closes only on Yes; No returns to the window with every edit intact.
        /// </summary>
        private void OnClickCancel(object obj, RoutedEventArgs args) {
            if (DXMessageBox.Show(this, ResourceStrings.Lookup(-467651953), ResourceStrings.Lookup(-467651917), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                Close();
            }
        }

        /// <summary>
        /// Queries the trade's notes first so the new-note dialog works on that set.
        /// </summary>
        private void OnOpenTradeNote(object obj, RoutedEventArgs args) {
            IObjectSet<TradingNoteObject> tradingNotes = _tradingNoteControllerInternal.QueryTradingNotes();
            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNotes), this);
        }

        /// <summary>
        /// Opens the editor only when the selected note passes ValidateObject, using a selection
        /// built from that note.
        /// </summary>
        private void OnEditTradeNote(object obj, RoutedEventArgs args) {
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject)) {
                IModelSource<TradingNoteObject, TradingNoteObject> tradingNoteSelection = _tradingNoteControllerInternal.BuildTradingNoteSelection(SelectedTradingNoteObject);
                DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, tradingNoteSelection), this);
            }
        }

        /// <summary>
        /// Two guards: the selected note must pass ValidateObject and the user must confirm; only
        /// then is it removed from the notes session.
        /// </summary>
        private void OnDeleteTradeNote(object obj, RoutedEventArgs args) {
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject)) {
                if (ValidationDialogs.ConfirmAction(this)) {
                    _tradingNoteControllerInternal.TradingNotesSession.Remove(SelectedTradingNoteObject);
                }
            }
        }

        /// <summary>
        /// Delegates recalculation to the shared bindings helper, which receives this window.
        /// </summary>
        private void OnRecalculateTradeExpenses(object obj, RoutedEventArgs args) {
            TradeWindowBindings.RecalculateTradeExpenses(this);
        }

        private void OnAddTradeExpense(object obj, RoutedEventArgs args) {
            TradeExpenseObject tradeExpenseObject = _openTradeControllerInternal.TradeExpensesSession.GetByKeys<TradeExpenseObject>(Array.Empty<object>());
        }

        /// <summary>
        /// Follows the same pattern as note deletion: a selected-object check, then confirmation,
        /// then removal from the expense session.
        /// </summary>
        private void OnDeleteTradeExpense(object obj, RoutedEventArgs args) {
            if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject)) {
                if (ValidationDialogs.ConfirmAction(this)) {
                    _openTradeControllerInternal.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
                }
            }
        }
    }
}
