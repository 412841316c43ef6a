/*
 * A WPF editor window for a close futures trade held in a persistent object set. The constructor
 * wires the trade, its first open trade, a sell-quantity assignment list, expense and trading-note
 * collections and a change logger, then links property-change notifications before building the
 * XAML. The close-trade properties re-read the set's current object on every access, while the
 * open-trade properties return the one captured at construction. Button handlers edit expenses and
 * notes in their own sessions and open dialogs over lists owned by the window. Saving validates
 * the trade with its sell quantities and its expenses together, and only when both pass does it
 * sync the quantities, refresh the session and close.
 */
namespace Views
{
    using System.ComponentModel;
    using System.Windows;

    using DevExpress.Xpf.Core;

    using PortfolioManager.BusinessModel;
    using PortfolioManager.BusinessModel.UserSellQuantity;

    using PortfolioManager.Collection.BindingList;

    using PortfolioManager.DatabaseModel;
    using PortfolioManager.DatabaseModel.TradingNote;
    using PortfolioManager.Resources;

    using PortfolioManager.UI.Window.Trade.Entry.Common;

    using PortfolioManager.Util;
    using PortfolioManager.Util.PropertyChangedLinker;

    using PortfolioManager.Validation.Validator.DatabaseModel;

    /// <summary>
    /// Interaction logic for CloseFuturesTradeWindow.xaml
    /// </summary>
    [ViewName("EditCloseFuturesTrade")]
    public sealed partial class CloseFuturesTradeWindow : ManagerWindowBase, IFuturesTradeWindow, IMarginTradeWindow, ICloseTradeWindow, ITradeWindow, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Defines the closeFuturesTradeObject.
        /// </summary>
        private readonly IPersistentObjectSet<CloseFuturesTradeObject> closeFuturesTradeObject;

        /// <summary>
        /// Defines the tradeExpenseRepository.
        /// </summary>
        private readonly TradeExpenseRepository tradeExpenseRepository;

        /// <summary>
        /// Defines the tradingNotesDataSource.
        /// </summary>
        private readonly TradingNotesDataSource tradingNotesDataSource;

        /// <summary>
        /// Defines the closeFuturesTradeWindowBusiness.
        /// </summary>
        private readonly ModelChangeLogger<CloseFuturesTradeObject> closeFuturesTradeWindowBusiness;

        /// <summary>
        /// Defines the propertyChangedLinks.
        /// </summary>
        private readonly PropertyChangedLinks propertyChangedLinks;

        /// <summary>
        /// Defines the businessModelState.
        /// </summary>
        private readonly IBusinessModelState businessModelState;

        /// <summary>
        /// Defines the userInterfaceState.
        /// </summary>
        private readonly TradeStateHolder userInterfaceState;

        /// <summary>
        /// Defines the currencyState.
        /// </summary>
        private readonly TradeViewModel currencyState;

        /// <summary>
        /// Defines the instrumentFormulaObject.
        /// </summary>
        private InstrumentFormulaObject instrumentFormulaObject;

        /// <summary>
        /// Defines the instrumentFormulaSource.
        /// </summary>
        private ResultList<InstrumentFormulaObject> instrumentFormulaSource;

        /// <summary>
        /// Defines the outputFieldFormulasSource.
        /// </summary>
        private OutputFieldFormulasList outputFieldFormulasSource;

        /// <summary>
        /// Defines the firstOpenFuturesTradeObject.
        /// </summary>
        private readonly OpenFuturesTradeObject firstOpenFuturesTradeObject;

        /// <summary>
        /// Defines the userSellQuantitiesList.
        /// </summary>
        private readonly UserSellQuantitiesList userSellQuantitiesList;

        /// <summary>
        /// Defines the selectedTradeExpenseObject.
        /// </summary>
        private TradeExpenseObject selectedTradeExpenseObject;

        /// <summary>
        /// Defines the selectedTradingNoteObject.
        /// </summary>
        private TradingNoteObject selectedTradingNoteObject;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CloseFuturesTradeWindow"/> class.
        /// </summary>
        public CloseFuturesTradeWindow(UserSession userSession, IPersistentObjectSet<CloseFuturesTradeObject> fuseCloseFuturesTradeObject)
            : base(userSession, fuseCloseFuturesTradeObject.GetSession())
        {
            // The business model state is built first because the sell-quantity list below reads
            // it through the BusinessModelState property, which would return null if this field
            // were still unset.
            this.businessModelState = new BusinessModelStateImpl(userSession, Session.GetSession());
            this.propertyChangedLinks = new PropertyChangedLinks(this.RaisePropertyChanged);
            // This field must be assigned before the next line, since CloseFuturesTradeObject
            // reads it through Current(). The first open trade is then read once here and kept in
            // a readonly field for the window's life.
            this.closeFuturesTradeObject = fuseCloseFuturesTradeObject;
            this.firstOpenFuturesTradeObject = this.CloseFuturesTradeObject.FirstOpenFuturesTradeObject;
            // The list takes the business model state, the close-trade assignment strategy type
            // from the user's portfolio management settings as read at this point, and the current
            // close trade.
            this.userSellQuantitiesList = new UserSellQuantitiesList(
                                                                     this.BusinessModelState,
                                                                     AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType,
                                                                     this.CloseTradeBaseObject);
            // The expense repository and the notes source are both created before the change
            // logger, because their sessions are passed to it in the next call.
            this.tradeExpenseRepository = new TradeExpenseRepository(Session.GetSession(), false, this.CloseTradeBaseObject);
            this.tradingNotesDataSource = new TradingNotesDataSource(Session.GetSession(), false, this.CloseTradeBaseObject);
            // The logger receives the user object, the object set, the current close trade, and
            // the expense and note sessions created just above.
            this.closeFuturesTradeWindowBusiness = ClosedTradesProvider.CreateCloseTrade<CloseFuturesTradeObject>(
                                                                                        Session.UserObject,
                                                                                        fuseCloseFuturesTradeObject,
                                                                                        this.CloseFuturesTradeObject,
                                                                                        this.tradeExpenseRepository.TradeExpensesSession,
                                                                                        this.tradingNotesDataSource.TradingNotesSession);
            this.userInterfaceState = new TradeStateHolder();
            this.currencyState = new TradeViewModel();
            // Runs after currencyState is created on the line above, since it is handed that view
            // model's TradeState together with the trade.
            TradeWindowHelpers.ApplyTradeAccountAndCurrency(this.CurrencyState.TradeState, this.TradeObject);
            // The property links are registered only after every field has been assigned, because
            // the helpers receive this window and reach its state through its public properties.
            TradeWindowHelpers.LinkTradeWindowProperties(this.propertyChangedLinks, this);
            CloseTradeWindowBinder.BindSelectedInstrumentFormula(this.propertyChangedLinks, this);
            CloseTradeWindowBinder.BindCloseTradeQuantities(this.propertyChangedLinks, this);
            TradeWindowHelpers.ApplyFuturesDefaultFormula(this);
            TradeFormStateUpdater.ApplyCurrencyConversionState(this.CurrencyState, this.UserInterfaceState);
            // InitializeComponent runs last, so the XAML is loaded only after every field, link
            // and default formula has been set.
            this.InitializeComponent();
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Adds to the base dependencies a rule that IsTradeExpenseObjectSelected depends on
        /// SelectedTradeExpenseObject. The computed property has no setter of its own, so this rule
        /// is what ties its change notification to the selection.
        /// </summary>
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencyMap)
        {
            base.InitializePropertyDependencyTree(dependencyMap);
            this.PropertyChangeDependsOn(
                                         dependencyMap,
                                         () => this.IsTradeExpenseObjectSelected,
                                         () => this.SelectedTradeExpenseObject);
        }
        #endregion
        #region private methods
        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            // Both validators are built before anything is written; the first checks the trade
            // together with the sell-quantity list, and the second checks the trade's expenses.
            var closeFuturesTradeObjectValidator = new CloseFuturesTradeObjectValidator(this.CloseFuturesTradeObject, this.UserSellQuantitiesList);

            var closeFuturesTradeObjectTradeExpenseObjectsValidator =
                new TradeExpenseObjectsValidator(this.TradeObject);

            // The two error sets are merged so that one check decides the outcome and one dialog
            // can list problems from both sources.
            var mergeErrors = Errors.Merge(
                                           closeFuturesTradeObjectValidator.Errors,
                                           closeFuturesTradeObjectTradeExpenseObjectsValidator.Errors);

            // On success, the sell quantities are synced into the trade, the session is refreshed
            // and the window closes. On failure, nothing is synced, the errors are shown and the
            // window stays open for correction.
            if (!mergeErrors.HasErrors)
            {
                ClosedTradesProvider.SyncSellQuantities(this.CloseFuturesTradeObject, this.UserSellQuantitiesList);
                Session.GetSession().Refresh();
                this.Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, mergeErrors);
            }
        }
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // The window closes only when the user answers Yes; answering No leaves the window
            // open with its unsaved edits as they are.
            if
                (DXMessageBox.Show
                 (
                  this,
                  TextResource.DisacardChangesText,
                  TextResource.DisacardChangesCaption,
                  MessageBoxButton.YesNo,
                  MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.Close();
            }
        }

        private void SellAssignmentButtonClick(object sender, RoutedEventArgs e)
        {
            // The dialog receives the same list instance that Save later validates and syncs, so
            // assignments made there are the ones that get checked.
            DialogLauncher.ShowDialogSafely(() => new UserSellQuantitiesWindow(this.UserSellQuantitiesList), this);
        }

        private void ShowHelpButtonClick(object sender, RoutedEventArgs e)
        {
            // Passes this window to CloseTradeWindowBinder.SubmitCloseTrade; the handler does
            // nothing else.
            CloseTradeWindowBinder.SubmitCloseTrade(this);
        }

        private void TradeExpenseNewButtonClick(object sender, RoutedEventArgs e)
        {
            this.tradeExpenseRepository.TradeExpensesSession.GetByKeys<TradeExpenseObject>();
        }

        private void TradeExpenseDeleteButtonClick(object sender, RoutedEventArgs e)
        {
            // Because && short-circuits, confirmation is asked only after the selection passes
            // validation. The expense is removed from the expense session only when both calls
            // return true.
            if (ValidationDialogs.ValidateObject(this, this.SelectedTradeExpenseObject) &&
                ValidationDialogs.ConfirmAction(this))
            {
                this.tradeExpenseRepository.TradeExpensesSession.Remove(this.SelectedTradeExpenseObject);
            }
        }

        private void TradingNoteDetailsButtonClick(object sender, RoutedEventArgs e)
        {
            // The query runs when the button is clicked, before the dialog is created, and its
            // result is captured by the lambda passed to ShowDialogSafely.
            var tradingNotes = this.tradingNotesDataSource.QueryTradingNotes();
            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(this.PortfolioManagerState, tradingNotes), this);
        }

        private void TradingNoteEditButtonClick(object sender, RoutedEventArgs e)
        {
            // The note selection is built only when the selected note passes validation; otherwise
            // no dialog is opened.
            if (ValidationDialogs.ValidateObject(this, this.SelectedTradingNoteObject))
            {
                var tradingNoteSelection = this.tradingNotesDataSource.BuildTradingNoteSelection(this.SelectedTradingNoteObject);
                DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(this.PortfolioManagerState, tradingNoteSelection), this);
            }
        }

        private void TradingNoteNewButtonClick(object sender, RoutedEventArgs e)
        {
            // Removes the selected note from the notes session, asking for validation first and
            // then confirmation, in the same order as the expense delete handler.
            if (ValidationDialogs.ValidateObject(this, this.SelectedTradingNoteObject) && ValidationDialogs.ConfirmAction(this))
            {
                this.tradingNotesDataSource.TradingNotesSession.Remove(this.SelectedTradingNoteObject);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets this window.
        /// </summary>
        public ManagerWindowBase This
        {
            // Exposes the window as a ManagerWindowBase, for code that receives this object
            // through one of its interfaces.
            get { return this; }
        }

        /// <summary>
        /// Gets the BusinessModelStorageState.
        /// </summary>
        public IBusinessModelState BusinessModelState
        {
            get { return this.businessModelState; }
        }

        /// <summary>
        /// Gets the UserInterfaceState.
        /// </summary>
        public TradeStateHolder UserInterfaceState
        {
            get { return this.userInterfaceState; }
        }

        /// <summary>
        /// Gets the CurrencyState.
        /// </summary>
        public TradeViewModel CurrencyState
        {
            get { return this.currencyState; }
        }

        /// <summary>
        /// Gets the ActiveAccountObjects Collection.
        /// </summary>
        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects
        {
            // Read through Session on every get; this window does not cache the list.
            get { return Session.GetDividends().ActiveAccountObjects; }
        }

        /// <summary>
        /// Gets the CurrencyObjects Collection.
        /// </summary>
        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects
        {
            // Fetched through Session on every get, like ActiveAccountObjects.
            get { return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection; }
        }

        /// <summary>
        /// Gets or sets the SelectedInstrumentFormulaObject.
        /// </summary>
        public InstrumentFormulaObject SelectedInstrumentFormulaObject
        {
            get { return this.instrumentFormulaObject; }

            // The holder's argument is evaluated before SetProperty runs, so it wraps the previous
            // selection, not the incoming value. The other setters in this window follow the same
            // pattern.
            set { this.SetProperty(ref this.instrumentFormulaObject, value, () => this.Get(() => this.SelectedInstrumentFormulaObject), new FormulaChangeLink<InstrumentFormulaObject>(this.SelectedInstrumentFormulaObject)); }
        }

        /// <summary>
        /// Gets the InstrumentFormulaObjects.
        /// </summary>
        public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects
        {
            get
            {
                // The list is built lazily on the first get, from a new unit of work and with
                // futures formulas only. Later gets return the cached list without querying again.
                if (this.instrumentFormulaSource == null)
                {
                    this.instrumentFormulaSource = EnumerableExtensions.ToBufferedList(
                                                                                       InstrumentFormulaStore.FindByInstrumentType(
                                                                                                                                   Session.GetSession().CreateUnitOfWork(),
                                                                                                                                   false,
                                                                                                                                   InstrumentType.Futures));
                }

                return this.instrumentFormulaSource;
            }
        }

        /// <summary>
        /// Gets or sets the OutputFieldFormulas.
        /// </summary>
        public OutputFieldFormulasList OutputFieldFormulas
        {
            get { return this.outputFieldFormulasSource; }

            // Returns null until something assigns it; the setter wraps the previous list in its
            // holder, as described for SelectedInstrumentFormulaObject.
            set { this.SetProperty(ref this.outputFieldFormulasSource, value, () => this.Get(() => this.OutputFieldFormulas), new FormulaOutputHolder<OutputFieldFormulasList>(this.OutputFieldFormulas)); }
        }

        /// <summary>
        /// Gets the CloseFuturesTradeObject.
        /// </summary>
        public CloseFuturesTradeObject CloseFuturesTradeObject
        {
            // Calls Current() on the object set on every access, so this property and the three
            // base-typed properties below return whatever the set holds at that moment.
            get { return this.closeFuturesTradeObject.Current(); }
        }

        /// <summary>
        /// Gets the CloseMarginTradeBaseObject.
        /// </summary>
        public CloseMarginTradeBaseObject CloseMarginTradeBaseObject
        {
            get { return this.CloseFuturesTradeObject; }
        }

        /// <summary>
        /// Gets the CloseTradeBaseObject.
        /// </summary>
        public CloseTradeBaseObject CloseTradeBaseObject
        {
            get { return this.CloseFuturesTradeObject; }
        }

        /// <summary>
        /// Gets the TradeObject.
        /// </summary>
        public ITradeObject TradeObject
        {
            get { return this.CloseFuturesTradeObject; }
        }

        /// <summary>
        /// Gets the OpenFuturesTradeObject.
        /// </summary>
        public OpenFuturesTradeObject OpenFuturesTradeObject
        {
            // Unlike the close-trade properties, this returns the open trade read in the
            // constructor, so it does not follow later changes to the set's current object. The
            // two base-typed properties below share this behaviour.
            get { return this.firstOpenFuturesTradeObject; }
        }

        /// <summary>
        /// Gets the OpenMarginTradeBaseObject.
        /// </summary>
        public OpenMarginTradeBaseObject OpenMarginTradeBaseObject
        {
            get { return this.OpenFuturesTradeObject; }
        }

        /// <summary>
        /// Gets the OpenTradeBaseObject.
        /// </summary>
        public OpenTradeBaseObject OpenTradeBaseObject
        {
            get { return this.OpenFuturesTradeObject; }
        }

        /// <summary>
        /// Gets the UserSellQuantitiesList.
        /// </summary>
        public UserSellQuantitiesList UserSellQuantitiesList
        {
            get { return this.userSellQuantitiesList; }
        }

        /// <summary>
        /// Gets the TradeExpensesSession.
        /// </summary>
        public IObjectCollection<TradeExpenseObject> TradeExpensesSession
        {
            // Returns the same expense session that the delete handler removes from and that was
            // passed to the change logger.
            get { return this.tradeExpenseRepository.TradeExpensesSession; }
        }

        /// <summary>
        /// Gets or sets the SelectedTradeExpenseObject.
        /// </summary>
        public TradeExpenseObject SelectedTradeExpenseObject
        {
            get { return this.selectedTradeExpenseObject; }

            // The holder wraps the previously selected expense. A change here also notifies
            // IsTradeExpenseObjectSelected, through the dependency declared in
            // InitializePropertyDependencyTree.
            set { this.SetProperty(ref this.selectedTradeExpenseObject, value, () => this.Get(() => this.SelectedTradeExpenseObject), new TradeExpenseHolder<TradeExpenseObject>(this.SelectedTradeExpenseObject)); }
        }

        /// <summary>
        /// Gets a value indicating whether IsTradeExpenseObjectSelected.
        /// </summary>
        public bool IsTradeExpenseObjectSelected
        {
            // Returns true whenever any expense is selected and false when the selection is null.
            get { return this.SelectedTradeExpenseObject != null; }
        }

        /// <summary>
        /// Gets the TradingNotesSession.
        /// </summary>
        public IObjectCollection<TradingNoteObject> TradingNotesSession
        {
            // Returns the same notes session that the delete handler removes from and that was
            // passed to the change logger.
            get { return this.tradingNotesDataSource.TradingNotesSession; }
        }

        /// <summary>
        /// Gets or sets the SelectedTradingNoteObject.
        /// </summary>
        public TradingNoteObject SelectedTradingNoteObject
        {
            get { return this.selectedTradingNoteObject; }

            // The holder wraps the previously selected note, following the same pattern as the
            // other setters.
            set { this.SetProperty(ref this.selectedTradingNoteObject, value, () => this.Get(() => this.SelectedTradingNoteObject), new SelectedTradingNoteHolder<TradingNoteObject>(this.SelectedTradingNoteObject)); }
        }

        #endregion
    }
}
