/*
 * Backs a WPF window that closes an open forex trade. The constructor derives a close-trade object
 * from the open trade, creates expense and note sources bound to it, and builds a change logger
 * over all of them. It then wires property-change links, binders and a default formula before
 * loading the XAML. The UI edits sell quantities, expenses and notes through the exposed
 * properties. On save, the close trade and its expenses are validated together, and the window
 * only closes once both pass.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.UI.Util;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System;
using System.Windows;

namespace Views
{
    [ViewName("NewCloseForexTrade")]
    public sealed partial class NewCloseForexTradeWindow : ManagerWindowBase, ITradeEntryForexWindow, IMarginTradeWindow, ICloseTradeWindow, ITradeWindow
    {
        private readonly IObjectCollection<CloseTradeBaseObject> _session;
        private readonly TradeExpenseRepository _tradeExpenseRepository;
        private readonly TradingNotesDataSource _tradingNotesDataSource;
        private readonly ModelChangeLogger<CloseTradeBaseObject> _changeLogger;
        private readonly PropertyChangedLinks _propertyChangedLinks;
        private readonly IBusinessModelState _businessModelState;
        private readonly TradeStateHolder _userInterfaceState;
        private readonly TradeViewModel _currencyState;
        private InstrumentFormulaObject _selectedInstrumentFormulaObject;
        private ResultList<InstrumentFormulaObject> _instrumentFormulaObjects;
        private OutputFieldFormulasList _outputFieldFormulas;
        private readonly CloseForexTradeObject _closeForexTradeObject;
        private readonly OpenForexTradeObject _openForexTradeObject;
        private readonly UserSellQuantitiesList _userSellQuantitiesList;
        private TradeExpenseObject _selectedTradeExpenseObject;
        private TradingNoteObject _selectedTradingNoteObject;

        /// <summary>
        /// Order matters: the close object must exist before the expense and note sources read
        /// CloseForexTradeObject, and both must exist before the change logger takes their
        /// sessions. The links and _currencyState must be set before the helpers and binders use
        /// them, and InitializeComponent runs last so bindings see the prepared state.
        /// </summary>
        public NewCloseForexTradeWindow(UserSession a, IObjectCollection<CloseTradeBaseObject> b, OpenForexTradeObject o) : base(a, b.GetSession())
        {
            // Session is the base-class member set up by the base constructor from b.GetSession(),
            // so it is already usable here.
            _businessModelState = new BusinessModelStateImpl(a, Session.GetSession());
            _propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            _session = b;
            _openForexTradeObject = o;
            _closeForexTradeObject = ClosedTradesProvider.CreateForexClose(b, o);
            // The assignment strategy comes from the global user settings at construction time, so
            // changing it later does not affect a window that is already open.
            _userSellQuantitiesList = new UserSellQuantitiesList(BusinessModelState, AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType, o);
            _tradeExpenseRepository = new TradeExpenseRepository(Session.GetSession(), false, CloseForexTradeObject);
            _tradingNotesDataSource = new TradingNotesDataSource(Session.GetSession(), false, CloseForexTradeObject);

            // The logger receives the close trade plus both child sessions, so expenses and notes
            // are tracked together with the trade they belong to.
            _changeLogger = ClosedTradesProvider.CreateCloseTrade<CloseTradeBaseObject>(Session.UserObject, b, CloseTradeBaseObject, _tradeExpenseRepository.TradeExpensesSession, _tradingNotesDataSource.TradingNotesSession);
            _userInterfaceState = new TradeStateHolder();
            _currencyState = new TradeViewModel();

            TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);
            // The shared trade-window links are wired before the close-specific bindings below,
            // which reuse the same _propertyChangedLinks instance.
            TradeWindowHelpers.LinkTradeWindowProperties(_propertyChangedLinks, this);

            CloseTradeWindowBinder.BindSelectedInstrumentFormula(_propertyChangedLinks, this);
            CloseTradeWindowBinder.BindCloseTradeQuantities(_propertyChangedLinks, this);

            TradeWindowHelpers.ApplyForexDefaultFormula(this);
            InitializeComponent();
        }

        /// <summary>
        /// IsTradeExpenseObjectSelected has no setter and raises no change itself, so this entry
        /// makes a change to SelectedTradeExpenseObject also notify bindings of
        /// IsTradeExpenseObjectSelected.
        /// </summary>
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
        {
            base.InitializePropertyDependencyTree(tree);

            this.PropertyChangeDependsOn(tree, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
        }

        /// <summary>
        /// Returns the window itself so helpers that only see the interfaces can reach
        /// ManagerWindowBase members.
        /// </summary>
        public ManagerWindowBase This => this;
        public IBusinessModelState BusinessModelState => _businessModelState;
        public TradeStateHolder UserInterfaceState => _userInterfaceState;
        public TradeViewModel CurrencyState => _currencyState;
        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => Session.GetDividends().ActiveAccountObjects;
        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        public InstrumentFormulaObject SelectedInstrumentFormulaObject
        {
            get => _selectedInstrumentFormulaObject;
            // SetProperty takes the backing field by ref plus a lambda naming the property, which
            // it uses to raise the change notification.
            set => SetProperty<InstrumentFormulaObject>(ref _selectedInstrumentFormulaObject, value, () => SelectedInstrumentFormulaObject);
        }

        public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects
        {
            get
            {
                // The list is loaded on first read and kept for the life of the window, so later
                // reads do not query the store again. Formulas added elsewhere after that first
                // read will not appear.
                if (_instrumentFormulaObjects == null)
                    _instrumentFormulaObjects = EnumerableExtensions.ToBufferedList(InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false, InstrumentType.Forex));

                return _instrumentFormulaObjects;
            }
        }

        public OutputFieldFormulasList OutputFieldFormulas
        {
            get => _outputFieldFormulas;
            set => SetProperty<OutputFieldFormulasList>(ref _outputFieldFormulas, value, () => OutputFieldFormulas);
        }

        /// <summary>
        /// The properties below expose the same close and open objects typed as each base class, so
        /// the shared helpers and binders can work on them through the interfaces.
        /// </summary>
        public CloseForexTradeObject CloseForexTradeObject => _closeForexTradeObject;
        public CloseMarginTradeBaseObject CloseMarginTradeBaseObject => CloseForexTradeObject;
        public CloseTradeBaseObject CloseTradeBaseObject => CloseForexTradeObject;
        public ITradeObject TradeObject => CloseForexTradeObject;
        public OpenForexTradeObject OpenForexTradeObject => _openForexTradeObject;
        public OpenMarginTradeBaseObject OpenMarginTradeBaseObject => OpenForexTradeObject;
        public OpenTradeBaseObject OpenTradeBaseObject => OpenForexTradeObject;
        public UserSellQuantitiesList UserSellQuantitiesList => _userSellQuantitiesList;
        public IObjectCollection<TradeExpenseObject> TradeExpensesSession => _tradeExpenseRepository.TradeExpensesSession;

        public TradeExpenseObject SelectedTradeExpenseObject
        {
            get => _selectedTradeExpenseObject;
            set => SetProperty<TradeExpenseObject>(ref _selectedTradeExpenseObject, value, () => SelectedTradeExpenseObject);
        }

        /// <summary>
        /// Turns true as soon as a row is selected, which lets bindings enable actions that need a
        /// selected expense.
        /// </summary>
        public Boolean IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;
        public IObjectCollection<TradingNoteObject> TradingNotesSession => _tradingNotesDataSource.TradingNotesSession;

        public TradingNoteObject SelectedTradingNoteObject
        {
            get => _selectedTradingNoteObject;
            set => SetProperty<TradingNoteObject>(ref _selectedTradingNoteObject, value, () => SelectedTradingNoteObject);
        }
        
        /// <summary>
        /// Validation covers the close trade with its sell quantities and the trade's expenses. The
        /// two error sets are merged, so the user sees every problem in one dialog.
        /// </summary>
        private void OnSave(Object sender, RoutedEventArgs e)
        {
            var closeForexTradeObjectValidator = new CloseForexTradeObjectValidator(CloseForexTradeObject, UserSellQuantitiesList);
            var tradeObjectsValidator = new TradeExpenseObjectsValidator(TradeObject);
            var errors = Errors.Merge(closeForexTradeObjectValidator.Errors, tradeObjectsValidator.Errors);

            if (!errors.HasErrors)
            {
                // Sell quantities are persisted first, then the session is refreshed so other
                // views pick up the saved state, and only then does the window close. The early
                // return keeps the error dialog from showing after a successful save.
                ClosedTradesProvider.SaveSellQuantities(CloseTradeBaseObject, UserSellQuantitiesList);
                
                Session.GetSession().Refresh();
                Close();

                return;
            }

            // Reached only when validation fails. The window stays open with the user's edits
            // intact.
            ValidationDialogs.ShowErrors(this, errors);
        }

        private void OnCancelClose(Object sender, RoutedEventArgs e)
        {
            // The window closes only on Yes. This handler does not save or undo any pending
            // changes itself.
            if (DevExpress.Xpf.Core.DXMessageBox.Show(this, "Do you want to exit without save?", "Question", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Close();
            }
        }

        /// <summary>
        /// The dialog edits the same UserSellQuantitiesList instance that OnSave later validates
        /// and saves.
        /// </summary>
        private void OnDisplayUserLotSellQuantityObjectsWindow(Object sender, RoutedEventArgs e) =>
            DialogLauncher.ShowDialogSafely(() => new UserSellQuantitiesWindow(UserSellQuantitiesList), this);

        /// <summary>
        /// Submission logic lives in the binder, which receives the whole window through its
        /// interfaces.
        /// </summary>
        private void OnSubmitCloseTrade(Object sender, RoutedEventArgs e) => CloseTradeWindowBinder.SubmitCloseTrade(this);

        private void OnAddRow(Object sender, RoutedEventArgs e)
        {
            TradeExpensesSession.GetByKeys<TradeExpenseObject>();
        }

        /// <summary>
        /// The expense row is removed only when ValidateObject accepts the current selection and
        /// the user then confirms.
        /// </summary>
        private void OnDeleteRow(Object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject))
            {
                if (ValidationDialogs.ConfirmAction(this))
                {
                    TradeExpensesSession.Remove(SelectedTradeExpenseObject);
                }
            }
        }

        private void OnDisplayTradingNoteObjectsQuestion(Object sender, RoutedEventArgs e)
        {
            // The note selection is built before the dialog opens and is passed into it.
            var noteSelection = _tradingNotesDataSource.QueryTradingNotes();

            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, noteSelection), this);
        }

        private void OnDisplayTradingNoteObjectEdit(Object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                // The selection is built around the currently selected note, so the edit dialog
                // opens on that note.
                var noteSelection = _tradingNotesDataSource.BuildTradingNoteSelection(SelectedTradingNoteObject);

                DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, noteSelection), this);
            }
        }

        private void OnDeleteTradingNoteObject(Object sender, RoutedEventArgs e)
        {
            // Because && short-circuits, the confirmation prompt appears only after the selected
            // note passes validation, which matches the nested checks in OnDeleteRow.
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject) && ValidationDialogs.ConfirmAction(this))
            {
                TradingNotesSession.Remove(SelectedTradingNoteObject);
            }
        }
    }
}
