/*
 * A WPF window for entering a new open share trade. The constructor gets an OpenShareTradeObject
 * from the supplied collection and builds expense and trading-note repositories on the same
 * session around that trade. It then registers property-changed links and applies default formula,
 * accounts and market, and loads the XAML last. Lookup lists such as markets, tickers, currencies
 * and accounts are read from session caches through properties. OK and Save-and-Open validate the
 * trade and its expenses together, refresh the session on success and close, and Save-and-Open
 * also opens a fresh window on the same collection. The expense and note buttons add, edit or
 * remove items through the repositories' sessions.
 */
using System;
using System.Windows;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;
using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// Interaction logic for OpenShareTradeWindow.xaml
    /// </summary>
    [ViewName("NewOpenShareTrade")]
    public sealed partial class OpenShareTradeWindow : IOpenShareTradeWindow
    {
        #region Fields

        /// <summary>
        /// Kept after construction so Save-and-Open can build the next window over the same
        /// collection.
        /// </summary>
        private readonly IObjectCollection<OpenTradeBaseObject> _openTradeXPCollection;
        private readonly TradeExpenseRepository _tradeExpenseRepository;
        private readonly TradingNotesDataSource _tradingNotesDataSource;
        /// <summary>
        /// Built once in the constructor from the user object, the collection, the trade and both
        /// child sessions.
        /// </summary>
        private readonly ModelChangeLogger<OpenTradeBaseObject> _tradeChangeLogger;
        /// <summary>
        /// Holds the RaisePropertyChanged callback; the helper and binding calls in the constructor
        /// register their links here.
        /// </summary>
        private readonly PropertyChangedLinks _propertyChangedLinks;
        private readonly IBusinessModelState _businessModelState;

        private readonly TradeStateHolder _userInterfaceState;
        private readonly TradeViewModel _currencyState;
        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: OpenShareTradeObject must be set before the repositories and logger that
        /// receive it, and the state objects must exist before the helpers read CurrencyState.
        /// </summary>
        public OpenShareTradeWindow(UserSession state, IObjectCollection<OpenTradeBaseObject> openTradeXPCollection) : base(state, openTradeXPCollection.GetSession())
        {
            _businessModelState = new BusinessModelStateImpl(state, Session.GetSession());
            _propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);

            _openTradeXPCollection = openTradeXPCollection;
            // TradeObject and OpenTradeBaseObject both return this same instance.
            OpenShareTradeObject = openTradeXPCollection.GetByKeys<OpenShareTradeObject>();

            _tradeExpenseRepository = new TradeExpenseRepository(Session.GetSession(), false, OpenShareTradeObject);
            _tradingNotesDataSource = new TradingNotesDataSource(Session.GetSession(), false, OpenShareTradeObject);

            _tradeChangeLogger = OpenTradeQueries.CreateOpenTradeWithRecords<OpenTradeBaseObject>(Session.UserObject, openTradeXPCollection, OpenTradeBaseObject, _tradeExpenseRepository.TradeExpensesSession, _tradingNotesDataSource.TradingNotesSession);

            _userInterfaceState = new TradeStateHolder();
            _currencyState = new TradeViewModel();

            // CurrencyState returns _currencyState, so this call depends on the assignment just
            // above.
            TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);
            TradeWindowHelpers.LinkTradeWindowProperties(_propertyChangedLinks, this);
            TradeWindowBindings.LinkOpenTradeProperties(_propertyChangedLinks, this);
            OpenShareTradeWindowHelper.LinkSelectedMarket(_propertyChangedLinks, this);
            TradeWindowBindings.LinkTradeExpenseProperties(_propertyChangedLinks, this);
            TradeWindowHelpers.ApplyShareDefaultFormula(this);
            TradeWindowBindings.ApplyDefaultAccounts(this);
            OpenShareTradeWindowHelper.SetDefaultMarket(this);

            // Runs after every link and default is in place, so the XAML bindings read the
            // initialised values.
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// After the base registrations, a change to SelectedTradeExpenseObject also raises
        /// IsTradeExpenseObjectSelected, and a change to StockTickerAsTickerController also raises
        /// TickerBaseObjects.
        /// </summary>
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencyTree)
        {
            base.InitializePropertyDependencyTree(dependencyTree);

            PropertyChangeDependsOn(dependencyTree, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
            PropertyChangeDependsOn(dependencyTree, () => TickerBaseObjects, () => StockTickerAsTickerController);
        }

        /// <summary>
        /// Exposes the window under its base type for code that takes the window interface.
        /// </summary>
        public ManagerWindowBase This => this;

        #region IOpenShareTradeWindow

        public IBusinessModelState BusinessModelState => _businessModelState;
        public TradeStateHolder UserInterfaceState => _userInterfaceState;
        public TradeViewModel CurrencyState => _currencyState;

        public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects
        {
            get
            {
                return Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;
            }
        }

        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects
        {
            get
            {
                return Session.GetDividends().ActiveAccountObjects;
            }
        }

        /// <summary>
        /// Rebuilt by the helper on every read rather than cached.
        /// </summary>
        public ReadOnlyCustomBindingList<MarketObject> MarketObjects
        {
            get
            {
                return OpenShareTradeWindowHelper.GetMarketList(this);
            }
        }


        TickerCollection<StockTickerObject, TickerBaseObject> _stockTickerAsTickerController;
        public TickerCollection<StockTickerObject, TickerBaseObject> StockTickerAsTickerController
        {
            // Falls back to the session's stock ticker controller while no controller has been
            // set; setting null restores that fallback.
            get { return _stockTickerAsTickerController ?? Session.GetStockTickerController(); }
            set { SetProperty(ref _stockTickerAsTickerController, value, () => StockTickerAsTickerController); }
        }
        /// <summary>
        /// Evaluated on each read; its change notification comes from the dependency registered in
        /// InitializePropertyDependencyTree.
        /// </summary>
        public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects => StockTickerAsTickerController.GetTickers().DatabaseModelObjectCollection;


        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects
        {
            get
            {
                return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;
            }
        }

        public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects
        {
            get
            {
                return Session.GetTaxLots().ActiveTradeGroupObjects;
            }
        }

        #endregion

        #region IOpenTradeWindow

        public OpenShareTradeObject OpenShareTradeObject { get; }
        /// <summary>
        /// Both aliases let helpers typed against either interface work on the one trade instance.
        /// </summary>
        public OpenTradeBaseObject OpenTradeBaseObject => OpenShareTradeObject;
        public ITradeObject TradeObject => OpenShareTradeObject;

        private OutputFieldFormulasList _outputFieldFormulas;

        public OutputFieldFormulasList OutputFieldFormulas
        {
            get { return _outputFieldFormulas; }
            set { SetProperty(ref _outputFieldFormulas, value, () => OutputFieldFormulas); }
        }

        private MarketObject _selectedMarketObject;

        public MarketObject SelectedMarketObject
        {
            get { return _selectedMarketObject; }
            set { SetProperty(ref _selectedMarketObject, value, () => SelectedMarketObject); }
        }
        private InstrumentFormulaObject _selectedInstrumentFormulaObject;

        public InstrumentFormulaObject SelectedInstrumentFormulaObject
        {
            get { return _selectedInstrumentFormulaObject; }
            set { SetProperty(ref _selectedInstrumentFormulaObject, value, () => SelectedInstrumentFormulaObject); }
        }

        private ResultList<InstrumentFormulaObject> _instrumentFormulaObjects;
        public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects
        {
            get
            {
                // Lazy load: the first read queries share-type formulas on a new unit of work and
                // buffers them, and every later read returns that same list.
                if (_instrumentFormulaObjects == null)
                {
                    _instrumentFormulaObjects = EnumerableExtensions.ToBufferedList(InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false, InstrumentType.Share));
                }
                return _instrumentFormulaObjects;
            }
        }


        #endregion

        #region TradeExpense

        public IObjectCollection<TradeExpenseObject> TradeExpensesSession => _tradeExpenseRepository.TradeExpensesSession;

        private TradeExpenseObject _selectedTradeExpenseObject;

        public TradeExpenseObject SelectedTradeExpenseObject
        {
            get { return _selectedTradeExpenseObject; }
            set { SetProperty(ref _selectedTradeExpenseObject, value, () => SelectedTradeExpenseObject); }
        }

        /// <summary>
        /// Has no setter of its own; listeners learn of changes through the dependency on
        /// SelectedTradeExpenseObject.
        /// </summary>
        public Boolean IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;
        #endregion

        #region TradingNote

        public IObjectCollection<TradingNoteObject> TradingNotesSession => _tradingNotesDataSource.TradingNotesSession;

        private TradingNoteObject _selectedTradingNoteObject;

        public TradingNoteObject SelectedTradingNoteObject
        {
            get { return _selectedTradingNoteObject; }
            set { SetProperty(ref _selectedTradingNoteObject, value, () => SelectedTradingNoteObject); }
        }

        #endregion

        #region Buttons

        /// <summary>
        ///     Handles the Click event of the CancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void CancelButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The window closes only on Yes; No leaves it open with all edits kept.
            if (DXMessageBox.Show(this, PortfolioManager.Properties.Resources.OpenShareTradeWindow_CancelButton_OnClick_Do_you_really_want_to_Cancel_this_window_ , PortfolioManager.Properties.Resources.OpenShareTradeWindow_CancelButton_OnClick_Cancel_Window_, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Close();
            }
        }

        /// <summary>
        ///     Handles the Click event of the OkButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // On failed validation OnSaveObjects has already shown the errors, and the window
            // stays open.
            if (OnSaveObjects())
            {
                Close();
            }
        }

        /// <summary>
        /// Both validators run before anything else, and their errors are merged so one dialog
        /// lists trade and expense problems together. It returns true only when no errors remain,
        /// after refreshing the session.
        /// </summary>
        private Boolean OnSaveObjects()
        {
            var openShareTradeObjectValidator = new OpenShareTradeObjectValidator(OpenShareTradeObject);
            var tradeExpenseObjectsValidator = new TradeExpenseObjectsValidator(TradeObject);
            var errors = Errors.Merge(openShareTradeObjectValidator.Errors, tradeExpenseObjectsValidator.Errors);

            if (errors.HasErrors == false)
            {
                Session.GetSession().Refresh();
                return true;
            }
            ValidationDialogs.ShowErrors(this, errors);
            return false;
        }

        /// <summary>
        ///     Handles the Click event of the SaveAndOpenButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void SaveAndOpenButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (OnSaveObjects())
            {
                // The new window takes this window's owner rather than this window, because this
                // window closes on the next line.
                DialogLauncher.ShowDialogSafely(() => new OpenShareTradeWindow(PortfolioManagerState, _openTradeXPCollection), Owner);
                Close();
            }
        }

        #endregion

        #region Designer Extension

        private void Document_ProcessNewValue(DependencyObject sender, DevExpress.Xpf.Editors.ProcessNewValueEventArgs e)
        {
            // Whether a new ticker value is accepted is decided by the helper.
            OpenShareTradeWindowHelper.ConfirmStockTickerChange(this, e);
        }
        private void AddTradeExpenseObject_Click(object sender, RoutedEventArgs e)
        {
            // The object returned by GetByKeys is not kept here.
            _tradeExpenseRepository.TradeExpensesSession.GetByKeys<TradeExpenseObject>();
        }
        private void RemoveTradeExpenseObject_Click(object sender, RoutedEventArgs e)
        {
            // ConfirmAction is shown only when ValidateObject passes, and the expense is removed
            // only when both return true.
            if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject)
                && ValidationDialogs.ConfirmAction(this))
            {
                _tradeExpenseRepository.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
            }
        }
        private void AddTradingNoteObject_Click(object sender, RoutedEventArgs e)
        {
            // The note query is built before the dialog opens and is passed into it; the dialog is
            // owned by this window.
            var tradingNotes = _tradingNotesDataSource.QueryTradingNotes();
            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNotes), this);
        }
        private void EditTradingNoteObject_Click(object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                // The edit dialog receives a selection built from the currently selected note, not
                // the note itself.
                var tradingNoteSelection = _tradingNotesDataSource.BuildTradingNoteSelection(SelectedTradingNoteObject);
                DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, tradingNoteSelection), this);
            }
        }
        private void RemoveTradingNoteObject_Click(object sender, RoutedEventArgs e)
        {
            // Same two-step check as expense removal: validate first, then confirm, then remove.
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject)
                && ValidationDialogs.ConfirmAction(this))
            {
                _tradingNotesDataSource.TradingNotesSession.Remove(SelectedTradingNoteObject);
            }
        }
        private void CalcOpenTrade_Click(object sender, RoutedEventArgs e)
        {
            // Recalculates trade expenses from the current window state when the user asks.
            TradeWindowBindings.RecalculateTradeExpenses(this);
        }
        #endregion Designer Extension
    }
}
