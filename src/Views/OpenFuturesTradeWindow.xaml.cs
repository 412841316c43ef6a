/*
 * Backs a window for editing an open futures trade, combining a persistent trade set with
 * session-bound expense and note collections. The constructor builds the expense and note sources
 * first, because the change logger takes their sessions. It then registers property-change links
 * through several static binders, seeds the selected market, and loads the XAML last. Trade-object
 * properties read the set's current record on every access, while the catalog lists are fetched
 * from the session on each get. Button handlers validate before closing, change the expense and
 * note sessions, or open note dialogs.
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
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
    [ViewName("EditOpenFuturesTrade")]
    public sealed partial class OpenFuturesTradeWindow : IOpenFuturesTradeWindow, IOpenMarginTradeWindow, IOpenTradeWindow, ITradeWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Source of the edited trade; every trade-object property below calls Current() on it
        /// rather than caching, so all of them resolve to the same current record.
        /// </summary>
        private readonly IPersistentObjectSet<OpenFuturesTradeObject> m_OpenFuturesTrade;
        private readonly TradeExpenseRepository m_TradeExpenseRepository;
        private readonly TradingNotesDataSource m_TradingNotesDataSource;
        private readonly ModelChangeLogger<OpenFuturesTradeObject> m_ChangeLogger;
        /// <summary>
        /// Collects the links registered by the binders in the constructor; each link reports
        /// changes through RaisePropertyChanged, which it was built with.
        /// </summary>
        private readonly PropertyChangedLinks m_PropertyChangedLinks;

        private readonly IBusinessModelState m_BusinessModelState;

        private readonly TradeStateHolder m_UserInterfaceState;
        private readonly TradeViewModel m_CurrencyState;

        public OpenFuturesTradeWindow(UserSession userSession, IPersistentObjectSet<OpenFuturesTradeObject> openFuturesTrade)
            : base(userSession, openFuturesTrade.GetSession())
        {
            // Session here comes from the base constructor, which received the trade set's own
            // session, so the state, repositories and logger all share that session.
            m_BusinessModelState = new BusinessModelStateImpl(userSession, Session.GetSession());
            m_PropertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            m_OpenFuturesTrade = openFuturesTrade;
            // Both sources are built with the flag false and the current trade, and they must
            // exist before the next step because the change logger receives their sessions.
            m_TradeExpenseRepository = new TradeExpenseRepository(Session.GetSession(), false, OpenFuturesTradeObject);
            m_TradingNotesDataSource = new TradingNotesDataSource(Session.GetSession(), false, OpenFuturesTradeObject);
            m_ChangeLogger = OpenTradeQueries.CreateOpenTradeWithRecords(Session.UserObject, openFuturesTrade, openFuturesTrade.Current(), m_TradeExpenseRepository.TradeExpensesSession, m_TradingNotesDataSource.TradingNotesSession);
            m_UserInterfaceState = new TradeStateHolder();
            m_CurrencyState = new TradeViewModel();
            // Runs after the currency view model is created on the previous line, since it reads
            // it back through the CurrencyState property.
            TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);
            // The binders run in a fixed sequence, each adding links to the same link collection;
            // they run before SelectedMarketObject is seeded and before the XAML loads.
            TradeWindowHelpers.LinkTradeWindowProperties(m_PropertyChangedLinks, this);
            TradeWindowBindings.LinkOpenTradeProperties(m_PropertyChangedLinks, this);
            OpenFuturesTradeBindings.LinkTradeWindow(m_PropertyChangedLinks, this);
            OpenTradeQuantityBinder.BindOpenTradeQuantity(m_PropertyChangedLinks, this);
            TradeWindowBindings.LinkTradeExpenseProperties(m_PropertyChangedLinks, this);
            OpenMarginTradeLinker.LinkOpenMarginTrade(m_PropertyChangedLinks, this);
            OpenFuturesTradeBindings.LinkFuturesTickFields(m_PropertyChangedLinks, this);
            TradeWindowHelpers.ApplyFuturesDefaultFormula(this);
            // Seeds the market from the trade's ticker, after all links are registered and before
            // the XAML loads.
            SelectedMarketObject = OpenFuturesTradeObject.TickerBaseObject.MarketObject;
            TradeFormStateUpdater.ApplyCurrencyConversionState(CurrencyState, UserInterfaceState);
            // Called last, so the XAML bindings load against fully built state and links.
            InitializeComponent();
        }

        /// <summary>
        /// The base dependencies are added first; the two additions make a change to
        /// SelectedTradeExpenseObject also notify IsTradeExpenseObjectSelected, and a change to the
        /// ticker controller also notify TickerBaseObjects.
        /// </summary>
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
        {
            base.InitializePropertyDependencyTree(tree);
            this.PropertyChangeDependsOn(tree, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
            this.PropertyChangeDependsOn(tree, () => TickerBaseObjects, () => FuturesTickerAsTickerController);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer closes the window; any other result leaves it open with edits
            // untouched.
            if (DXMessageBox.Show(this, ResourceStrings.Lookup(-467651953), ResourceStrings.Lookup(-467651917), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Close();
            }
        }

        /// <summary>
        /// Validates the trade and its expenses together, then merges both error sets. If none are
        /// found, the session is refreshed and the window closes; otherwise the errors are shown
        /// and the window stays open.
        /// </summary>
        private void CreateOrUpdateTransaction(object sender, RoutedEventArgs e)
        {
            var tradeValidator = new OpenFuturesTradeObjectValidator(OpenFuturesTradeObject);
            var tradeExpensesValidator = new TradeExpenseObjectsValidator(TradeObject);
            Errors errors = Errors.Merge(new IReadOnlyErrors[] { tradeValidator.Errors, tradeExpensesValidator.Errors });
            if (!errors.HasErrors)
            {
                Session.GetSession().Refresh();
                Close();
                return;
            }
            ValidationDialogs.ShowErrors(this, errors);
        }

        private void Ticker_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            OpenFuturesTradeBindings.ConfirmAndApplyTicker(this, e);
        }

        private void TradeExpense_Recalculate(object sender, RoutedEventArgs e)
        {
            TradeWindowBindings.RecalculateTradeExpenses(this);
        }

        private void TradeExpense_Delete(object sender, RoutedEventArgs e)
        {
            // The && short-circuits, so the confirmation prompt appears only when the selected
            // expense passes validation; without both, nothing is removed.
            if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject) && ValidationDialogs.ConfirmAction(this))
            {
                m_TradeExpenseRepository.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
            }
        }

        private void TradeExpense_Create(object sender, RoutedEventArgs e)
        {
            // Calls GetByKeys on the expense session with an empty key array and ignores the
            // returned value.
            m_TradeExpenseRepository.TradeExpensesSession.GetByKeys<TradeExpenseObject>(Array.Empty<object>());
        }

        private void TradingNote_Create(object sender, RoutedEventArgs e)
        {
            // The notes set is queried before the dialog is shown; the launcher receives a factory
            // lambda, so the dialog window is built inside the launcher call.
            IObjectSet<TradingNoteObject> tradingNotes = m_TradingNotesDataSource.QueryTradingNotes();
            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNotes), this);
        }

        private void TradingNote_Open(object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                // The selection is built only after the selected note passes validation, so no
                // dialog opens for a note that fails it.
                IModelSource<TradingNoteObject, TradingNoteObject> tradingNoteSelection = m_TradingNotesDataSource.BuildTradingNoteSelection(SelectedTradingNoteObject);
                DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, tradingNoteSelection), this);
            }
        }

        private void TradingNote_Delete(object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject) && ValidationDialogs.ConfirmAction(this))
            {
                m_TradingNotesDataSource.TradingNotesSession.Remove(SelectedTradingNoteObject);
            }
        }

        #region - View -

        public ManagerWindowBase This => this;

        public IBusinessModelState BusinessModelState => m_BusinessModelState;

        public TradeStateHolder UserInterfaceState => m_UserInterfaceState;

        public TradeViewModel CurrencyState => m_CurrencyState;

        #region Dependency Component Linker

        #region TradableView

        /// <summary>
        /// Like the other catalog lists, this is fetched from the session on each get and is not
        /// cached in the window.
        /// </summary>
        public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().OrdinaryMarketObjects;

        private TickerCollection<FuturesTickerObject, TickerBaseObject>? FuturesTickerAsTickerControllerBacking;

        public TickerCollection<FuturesTickerObject, TickerBaseObject> FuturesTickerAsTickerController
        {
            // Falls back to the session's controller while nothing has been assigned; assigning
            // null restores that fallback.
            get => FuturesTickerAsTickerControllerBacking ?? Session.GetFuturesTickerController();
            set => SetProperty(ref FuturesTickerAsTickerControllerBacking, value, () => FuturesTickerAsTickerController);
        }

        /// <summary>
        /// Derived from the controller on each get; the dependency tree re-notifies it when the
        /// controller property changes.
        /// </summary>
        public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects => FuturesTickerAsTickerController.GetTickers().DatabaseModelObjectCollection;

        #endregion

        #region TradeConditionView

        public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => Session.GetDividends().ActiveAccountObjects;

        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;

        #endregion

        #region OpenTradeProperties

        public OpenFuturesTradeObject OpenFuturesTradeObject => m_OpenFuturesTrade.Current();

        #endregion

        #region View Getter

        /// <summary>
        /// These three views, like OpenFuturesTradeObject, all return the set's current record,
        /// each typed to the interface a binder expects.
        /// </summary>
        public OpenMarginTradeBaseObject OpenMarginTradeBaseObject => OpenFuturesTradeObject;

        public OpenTradeBaseObject OpenTradeBaseObject => m_OpenFuturesTrade.Current();

        public ITradeObject TradeObject => m_OpenFuturesTrade.Current();

        #endregion

        #endregion


        #region TradableView

        private OutputFieldFormulasList? OutputFieldFormulasBacking;

        public OutputFieldFormulasList? OutputFieldFormulas
        {
            get => OutputFieldFormulasBacking;
            set => SetProperty(ref OutputFieldFormulasBacking, value, () => OutputFieldFormulas);
        }

        private MarketObject? SelectedMarketObjectBacking;

        public MarketObject? SelectedMarketObject
        {
            get => SelectedMarketObjectBacking;
            set => SetProperty(ref SelectedMarketObjectBacking, value, () => SelectedMarketObject);
        }

        #endregion

        #region OpenTradeMarginWindowSession

        private InstrumentFormulaObject? SelectedInstrumentFormulaObjectBacking;


        public InstrumentFormulaObject? SelectedInstrumentFormulaObject
        {
            get => SelectedInstrumentFormulaObjectBacking;
            set => SetProperty(ref SelectedInstrumentFormulaObjectBacking, value, () => SelectedInstrumentFormulaObject);
        }

        private ResultList<InstrumentFormulaObject>? InstrumentFormulaObjectsBacking;

        /// <summary>
        /// Built once on first access with ??= from a new unit of work, filtered to the futures
        /// instrument type and buffered; later reads reuse that list even if the store changes.
        /// </summary>
        public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects => InstrumentFormulaObjectsBacking ??= EnumerableExtensions.ToBufferedList<InstrumentFormulaObject>(InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false, InstrumentType.Futures));

        #endregion

        #region OpenFuturesTradeWindowSession

        /// <summary>
        /// The expense grid binds to the same session collection that the create and delete
        /// handlers change.
        /// </summary>
        public IObjectCollection<TradeExpenseObject> TradeExpensesSession => m_TradeExpenseRepository.TradeExpensesSession;


        TradeExpenseObject? SelectedTradeExpenseObjectBacking;

        public TradeExpenseObject? SelectedTradeExpenseObject
        {
            get => SelectedTradeExpenseObjectBacking;
            set => SetProperty(ref SelectedTradeExpenseObjectBacking, value, () => SelectedTradeExpenseObject);
        }

        /// <summary>
        /// True whenever an expense is selected; it is notified through the dependency tree rather
        /// than by its own setter.
        /// </summary>
        public bool IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;

        #endregion

        #region OpenTradeWindowSession

        /// <summary>
        /// Points at the note source's session, which the delete handler removes from.
        /// </summary>
        public IObjectCollection<TradingNoteObject> TradingNotesSession => m_TradingNotesDataSource.TradingNotesSession;

        TradingNoteObject? SelectedTradingNoteObjectBacking;

        public TradingNoteObject? SelectedTradingNoteObject
        {
            get => SelectedTradingNoteObjectBacking;
            set => SetProperty(ref SelectedTradingNoteObjectBacking, value, () => SelectedTradingNoteObject);
        }

        #endregion

        #endregion //- View -


        /// <summary>
        /// True when the helper reports that the open trade has no close-trade quantities.
        /// </summary>
        public bool FullEdit => TradeWindowHelpers.HasNoCloseTradeQuantities(OpenTradeBaseObject);

        /// <summary>
        /// Counts quantity records: one record gives false, while two or more, e.g. an original
        /// entry plus one adjustment, give true.
        /// </summary>
        public bool HasBeenAdjusted => OpenTradeBaseObject.OpenTradeQuantityObjects.Count > 1;
    }
}
