/*
 * Lets the user edit an existing open share trade, together with its trade expenses and trading
 * notes. The constructor builds per-window state from the session, registers property-change links
 * through shared helpers, applies the default formula and the selected market, and only then loads
 * the XAML. Properties expose session-backed lists and selection values for binding, and selection
 * setters go through SetProperty with a matching name-building method. Delete handlers validate
 * the selection and ask for confirmation before removing it from its session, and the OK handler
 * validates the trade and its expenses together before refreshing the session and closing.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;

// ReSharper disable once CheckNamespace, ArrangeTypeMemberModifiers

namespace Views
{
    [ViewName("EditOpenShareTrade")]
    public sealed partial class EditOpenShareTradeWindow : ManagerWindowBase, IOpenShareTradeWindow
    {
        #region Fields
        private readonly IPersistentObjectSet<OpenShareTradeObject> _OpenShareTradeBindingList;

        private readonly TradeExpenseRepository _OpenTradeExpensesModelState;

        private readonly TradingNotesDataSource _TradingNoteModelState;

        /// <summary>
        /// Built once in the constructor from the current trade plus the expense and note sessions,
        /// and held for the window's lifetime.
        /// </summary>
        private readonly ModelChangeLogger<OpenShareTradeObject> _OpenTradeQuantityObjects;

        /// <summary>
        /// Receives RaisePropertyChanged so that links registered by the helper classes can raise
        /// notifications on this window.
        /// </summary>
        private readonly PropertyChangedLinks _PropertyChangedLinks;

        private readonly IBusinessModelState _BusinessModelState;

        private readonly TradeStateHolder _UserInterfaceState;

        private readonly TradeViewModel _CurrencyState;

        private OutputFieldFormulasList _OutputFieldFormulas;

        private MarketObject _SelectedMarketObject;

        private InstrumentFormulaObject _SelectedInstrumentFormulaObject;

        private ResultList<InstrumentFormulaObject> _InstrumentFormulaObjects;

        private TradeExpenseObject _SelectedTradeExpenseObject;

        private TradingNoteObject _SelectedTradingNoteObject;
        #endregion

        #region Constructors
        public EditOpenShareTradeWindow(UserSession modelState, IPersistentObjectSet<OpenShareTradeObject> tradeBindingList)
            : base(modelState, tradeBindingList.GetSession())
        {
            // Session is usable here because the base constructor has already received the binding
            // list's session.
            _BusinessModelState = new BusinessModelStateImpl(modelState, Session.GetSession());
            _PropertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            // Must be set before the next two lines, because OpenShareTradeObject reads the
            // current item through this field and would fail while it is null.
            _OpenShareTradeBindingList = tradeBindingList;
            _OpenTradeExpensesModelState = new TradeExpenseRepository(Session.GetSession(), false, OpenShareTradeObject);
            _TradingNoteModelState = new TradingNotesDataSource(Session.GetSession(), false, OpenShareTradeObject);
            // Depends on both repositories above, since it takes their expense and note sessions,
            // so it has to follow them.
            _OpenTradeQuantityObjects = OpenTradeQueries.CreateOpenTradeWithRecords(Session.UserObject, tradeBindingList, tradeBindingList.Current(), _OpenTradeExpensesModelState.TradeExpensesSession, _TradingNoteModelState.TradingNotesSession);
            _UserInterfaceState = new TradeStateHolder();
            _CurrencyState = new TradeViewModel();
            // Reads CurrencyState, so it must come after _CurrencyState is assigned on the
            // previous line.
            TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);

            // Links are registered before the default formula and the market are set below, so
            // those assignments happen with the links already in place.
            TradeWindowHelpers.LinkTradeWindowProperties(_PropertyChangedLinks, this);
            TradeWindowBindings.LinkOpenTradeProperties(_PropertyChangedLinks, this);
            OpenShareTradeWindowHelper.LinkSelectedMarket(_PropertyChangedLinks, this);
            OpenTradeQuantityBinder.BindOpenTradeQuantity(_PropertyChangedLinks, this);
            TradeWindowBindings.LinkTradeExpenseProperties(_PropertyChangedLinks, this);

            TradeWindowHelpers.ApplyShareDefaultFormula(this);
            // Goes through the SetProperty setter rather than the field, so change notification
            // runs for the initial market.
            SelectedMarketObject = OpenShareTradeObject.TickerBaseObject.MarketObject;

            TradeFormStateUpdater.ApplyCurrencyConversionState(CurrencyState, UserInterfaceState);
            // Runs last, so that XAML bindings reading properties such as TradeExpensesSession or
            // CurrencyState find their backing fields already set.
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Ties each computed property to its source: IsTradeExpenseObjectSelected is derived from
        /// SelectedTradeExpenseObject, and TickerBaseObjects from StockTickerAsTickerController.
        /// </summary>
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencyTree)
        {
            base.InitializePropertyDependencyTree(dependencyTree);
            this.PropertyChangeDependsOn(dependencyTree,
                () => IsTradeExpenseObjectSelected,
                () => SelectedTradeExpenseObject);
            this.PropertyChangeDependsOn(dependencyTree, () => TickerBaseObjects,
                () => StockTickerAsTickerController);
        }

        /// <summary>
        /// Returns the window typed as its base class.
        /// </summary>
        public ManagerWindowBase This => this;

        public IBusinessModelState BusinessModelState => _BusinessModelState;

        public TradeStateHolder UserInterfaceState => _UserInterfaceState;

        public TradeViewModel CurrencyState => _CurrencyState;

        public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => Session.GetDividends().ActiveAccountObjects;

        public ReadOnlyCustomBindingList<MarketObject> MarketObjects => OpenShareTradeWindowHelper.GetMarketList(this);

        private TickerCollection<StockTickerObject, TickerBaseObject> _StockTickerAsTickerController;

        /// <summary>
        /// Until a value is assigned, or after null is assigned, the getter falls back to the
        /// session's stock ticker controller.
        /// </summary>
        public TickerCollection<StockTickerObject, TickerBaseObject> StockTickerAsTickerController
        {
            get => _StockTickerAsTickerController ?? Session.GetStockTickerController();
            // The wrapper is built from the getter before the field changes, so it holds the old
            // value, which is the session fallback if nothing was set before.
            set => SetProperty(ref _StockTickerAsTickerController, value,
                BuildStockTickerAsTickerControllerExpression,
                new ContentWrapper<TickerCollection<StockTickerObject, TickerBaseObject>>(StockTickerAsTickerController));
        }

        public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects => StockTickerAsTickerController.GetTickers().DatabaseModelObjectCollection;
        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;

        /// <summary>
        /// Every read goes back to the binding list's current item, and OpenTradeBaseObject and
        /// TradeObject below return that same item under other types.
        /// </summary>
        public OpenShareTradeObject OpenShareTradeObject => _OpenShareTradeBindingList.Current();

        public OpenTradeBaseObject OpenTradeBaseObject => _OpenShareTradeBindingList.Current();

        public ITradeObject TradeObject => _OpenShareTradeBindingList.Current();

        public OutputFieldFormulasList OutputFieldFormulas
        {
            get => _OutputFieldFormulas;
            set => SetProperty(ref _OutputFieldFormulas, value, BuildOutputFieldFormulasExpression,
                new FormulaOutputHolder<OutputFieldFormulasList>(OutputFieldFormulas));
        }

        public MarketObject SelectedMarketObject
        {
            get => _SelectedMarketObject;
            set => SetProperty(ref _SelectedMarketObject, value, BuildSelectedMarketObjectExpression,
                new MarketObjectWrapper<MarketObject>(SelectedMarketObject));
        }

        public InstrumentFormulaObject SelectedInstrumentFormulaObject
        {
            get => _SelectedInstrumentFormulaObject;
            set => SetProperty(ref _SelectedInstrumentFormulaObject, value,
                BuildSelectedInstrumentFormulaObjectExpression,
                new FormulaChangeLink<InstrumentFormulaObject>(SelectedInstrumentFormulaObject));
        }

        /// <summary>
        /// Loaded lazily on first read, using a new unit of work and only share-type formulas, then
        /// buffered into a list. Later reads return the cached list and do not query again.
        /// </summary>
        public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects => _InstrumentFormulaObjects ?? (
                  _InstrumentFormulaObjects =
                      EnumerableExtensions.ToBufferedList<InstrumentFormulaObject>(
                          InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false,
                              InstrumentType.Share)));

        public IObjectCollection<TradeExpenseObject> TradeExpensesSession => _OpenTradeExpensesModelState.TradeExpensesSession;

        public TradeExpenseObject SelectedTradeExpenseObject
        {
            get => _SelectedTradeExpenseObject;
            set => SetProperty(ref _SelectedTradeExpenseObject, value, BuildSelectedTradeExpenseObjectExpression,
                new TradeExpenseHolder<TradeExpenseObject>(SelectedTradeExpenseObject));
        }

        /// <summary>
        /// Bound to enable expense actions, and it is refreshed through the dependency registered
        /// on SelectedTradeExpenseObject.
        /// </summary>
        public bool IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;

        public IObjectCollection<TradingNoteObject> TradingNotesSession => _TradingNoteModelState.TradingNotesSession;

        public TradingNoteObject SelectedTradingNoteObject
        {
            get => _SelectedTradingNoteObject;
            set => SetProperty(ref _SelectedTradingNoteObject, value, BuildSelectedTradingNoteObjectExpression,
                new SelectedTradingNoteHolder<TradingNoteObject>(SelectedTradingNoteObject));
        }

        /// <summary>
        /// Full editing is allowed only while the helper finds no close-trade quantities on the
        /// trade.
        /// </summary>
        public bool FullEdit => TradeWindowHelpers.HasNoCloseTradeQuantities(OpenTradeBaseObject);

        /// <summary>
        /// A trade starts with one quantity record, so a count of 2 or more means a later
        /// adjustment added another. For example, 1 gives false and 2 gives true.
        /// </summary>
        public bool HasBeenAdjusted => OpenTradeBaseObject.OpenTradeQuantityObjects.Count > 1;
        #endregion

        #region Methods
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
           
            // Any answer other than Yes, including closing the box, leaves the window open.
            var result = DXMessageBox.Show(this, "Exit the form.  Are you sure?", "Exit",
                MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            this.Close();
        }

        private void OpenWindow_Click(object sender, RoutedEventArgs e)
        {
            var tradeValidator = new OpenShareTradeObjectValidator(OpenShareTradeObject);
            var tradeExpenseValidator = new TradeExpenseObjectsValidator(TradeObject);

            // Errors from the trade validator and the expense validator are merged, so the user
            // sees both sets in one dialog rather than fixing them one at a time.
            var errors = Errors.Merge(
                tradeValidator.Errors,
                tradeExpenseValidator.Errors
            );

            if (errors.HasErrors)
            {
                ValidationDialogs.ShowErrors(this, errors);
                return;
            }

            // The session is refreshed only after validation passes, and an invalid trade returns
            // above without refreshing or closing.
            Session.GetSession().Refresh();

            this.Close();
        }

        private void StockTicker_OnProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            // The decision on whether to accept the newly entered ticker value is left to the
            // shared helper, which receives the event arguments.
            OpenShareTradeWindowHelper.ConfirmStockTickerChange(this, e);
        }

        private void TradeActionButton_Click(object sender, RoutedEventArgs e)
        {
            // Recomputes the trade's expenses through the shared bindings helper, using this
            // window's current state.
            TradeWindowBindings.RecalculateTradeExpenses(this);
        }

        private void DeleteTradeExpense_Click(object sender, RoutedEventArgs e)
        {
            // Stops here if there is no valid selection. Otherwise the removal below still needs
            // the user's confirmation.
            if (!ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject))
            {
                return;
            }
            if (ValidationDialogs.ConfirmAction(this))
            {
                // Removing the expense from the session changes the collection that the expense
                // list binds to.
                _OpenTradeExpensesModelState.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
            }
        }

        private void NewTradeExpense_Click(object sender, RoutedEventArgs e)
        {
            var newTradeExpenseObject = _OpenTradeExpensesModelState.TradeExpensesSession.GetByKeys<TradeExpenseObject>(Array.Empty<object>());
        }

        private void NewTradingNote_OnClick(object sender, RoutedEventArgs e)
        {
            // The note query result is handed to the new-note dialog, which is opened through the
            // launcher with this window as its owner.
            var newTradingNote = _TradingNoteModelState.QueryTradingNotes();
            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, newTradingNote), this);
        }

        private void EditTradingNote_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                return;
            }
            // The edit dialog receives a selection built from the chosen note, not the note object
            // itself.
            var tradingNoteSelection = _TradingNoteModelState.BuildTradingNoteSelection(SelectedTradingNoteObject);
            DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, tradingNoteSelection), this);
        }

        private void DeleteTradingNote_Click(object sender, RoutedEventArgs e)
        {
            // Same guard order as the expense delete: check the selection first, then confirm,
            // then remove.
            if (!ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                return;
            }
            if (!ValidationDialogs.ConfirmAction(this))
            {
                return;
            }
            _TradingNoteModelState.TradingNotesSession.Remove(SelectedTradingNoteObject);
        }

        /// <summary>
        /// Each builder returns the string that Get produces from a lambda over its own property,
        /// and it is passed to that property's SetProperty call. This keeps the name tied to the
        /// property rather than to a literal.
        /// </summary>
        private string BuildStockTickerAsTickerControllerExpression()
        {
            return this.Get(() => StockTickerAsTickerController);
        }

        private string BuildOutputFieldFormulasExpression()
        {
            return this.Get(() => OutputFieldFormulas);
        }

        private string BuildSelectedMarketObjectExpression()
        {
            return this.Get(() => SelectedMarketObject);
        }

        private string BuildSelectedInstrumentFormulaObjectExpression()
        {
            return this.Get(() => SelectedInstrumentFormulaObject);
        }

        private string BuildSelectedTradeExpenseObjectExpression()
        {
            return this.Get(() => SelectedTradeExpenseObject);
        }

        private string BuildSelectedTradingNoteObjectExpression()
        {
            return this.Get(() => SelectedTradingNoteObject);
        }
        #endregion
    }
}
