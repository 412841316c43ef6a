/*
 * Code-behind for a window that closes an open futures trade. The constructor derives a close
 * trade from the open trade through ClosedTradesProvider. It then builds a sell-quantity list plus
 * expense and trading-note sources tied to that close trade, and wires property-change links
 * before the XAML loads. The same close trade object is exposed through several base-typed
 * properties, so shared helpers and the implemented interfaces all see one instance. The OK
 * handler validates the close trade and its expenses, saves the sell quantities, refreshes the
 * session and closes; otherwise it shows the merged errors. Selection properties raise change
 * notifications through SetProperty.
 */
namespace Views
{
	using PortfolioManager.DatabaseModel;
	using PortfolioManager.DatabaseModel.TradingNote;
	using PortfolioManager.UI.Window.Trade.Entry.Common;
	using PortfolioManager.Util.PropertyChangedLinker;
	using System;
	using System.ComponentModel;
	using System.Windows;

    [ViewName("NewCloseFuturesTrade")]
    public sealed partial class NewCloseFuturesTradeWindow : ManagerWindowBase, IFuturesTradeWindow, IMarginTradeWindow, ICloseTradeWindow, ITradeWindow, INotifyPropertyChanged
    {
        /// <summary>
        ///   Constructor Of Used Class.
        /// </summary>
        public NewCloseFuturesTradeWindow(
        UserSession portfolioManagerStateIn,
        IObjectCollection<PortfolioManager.DatabaseModel.CloseTradeBaseObject> closeTradeBaseObjectSessionIn,
        PortfolioManager.DatabaseModel.OpenFuturesTradeObject openFuturesTradeObjectIn)
            : base(
                portfolioManagerStateIn,
                closeTradeBaseObjectSessionIn.GetSession())
        {
            _businessModelState = new BusinessModelStateImpl(
                portfolioManagerStateIn,
                Session.GetSession());
            _propertyChangedLinks = new PropertyChangedLinks(
                RaisePropertyChanged);
            _closeTradeBaseObjectSession
                = closeTradeBaseObjectSessionIn;
            this.openFuturesTradeObject = openFuturesTradeObjectIn;
            // The close trade must be created before the expense repository, note source and
            // change logger, since each receives it through CloseFuturesTradeObject or
            // CloseTradeBaseObject and would otherwise get null.
            this.closeFuturesTradeObject = ClosedTradesProvider
                .CreateFuturesClose(
                    closeTradeBaseObjectSessionIn, 
                    openFuturesTradeObjectIn);
            // The list combines the business state, the close-assignment strategy configured in
            // the application settings, and the open trade; it is the same instance the OK handler
            // validates and saves.
            this.userSellQuantitiesList =
                new PortfolioManager.BusinessModel.UserSellQuantity.UserSellQuantitiesList(
                    this.BusinessModelState,
                    AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType,
                    openFuturesTradeObjectIn);
            // The expense repository and the note data source both use this window's session and
            // are bound to the close trade, so expenses and notes added here belong to the close
            // trade rather than to the open one.
            this.closeTradeExpensesSession = new TradeExpenseRepository(
                Session.GetSession(),
                false,
                this.CloseFuturesTradeObject);
            this.closeTradeTradingNotesSession = new TradingNotesDataSource(
                Session.GetSession(),
                false,
                this.CloseFuturesTradeObject);
            this.closeTradeChangeLogger = ClosedTradesProvider
                .CreateCloseTrade<PortfolioManager.DatabaseModel.CloseTradeBaseObject>(
                    Session.UserObject,
                    closeTradeBaseObjectSessionIn,
                    this.CloseTradeBaseObject,
                    this.closeTradeExpensesSession.TradeExpensesSession,
                    this.closeTradeTradingNotesSession.TradingNotesSession);
            // Both state holders are assigned before ApplyTradeAccountAndCurrency, which reads
            // CurrencyState.TradeState and applies it together with TradeObject, that is, the
            // close trade.
            this.userInterfaceState = new TradeStateHolder();
            this.currencyState = new TradeViewModel();
            TradeWindowHelpers.ApplyTradeAccountAndCurrency(
                this.CurrencyState.TradeState,
            this.TradeObject);
            // Linking runs only after every field is assigned, because the helpers and binders
            // read the window's properties, such as the close trade, the open trade and the
            // sell-quantity list.
            TradeWindowHelpers.LinkTradeWindowProperties(this._propertyChangedLinks, this);
            CloseTradeWindowBinder.BindSelectedInstrumentFormula(this._propertyChangedLinks, this);
            CloseTradeWindowBinder.BindCloseTradeQuantities(this._propertyChangedLinks, this);
            // Runs after the links and binders are registered, so any property it sets is set
            // while those links are already in place.
            TradeWindowHelpers.ApplyFuturesDefaultFormula(this);
            // InitializeComponent comes last so the XAML bindings attach to a fully built window.
            this.InitializeComponent();
        }
        /// <summary>
        /// Declares which properties must be re-notified when another one changes, on top of the
        /// dependencies the base class declares.
        /// </summary>
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencies)
        {
            base.InitializePropertyDependencyTree(propertyDependencies);
            // Whenever SelectedTradeExpenseObject changes, a change notification is also raised
            // for IsTradeExpenseObjectSelected, which is computed and has no setter of its own.
            this.PropertyChangeDependsOn(propertyDependencies, () => this.IsTradeExpenseObjectSelected, () => this.SelectedTradeExpenseObject);
        }
        #region Eventhandler

        /// <summary>
        /// Confirms the close. Nothing is saved unless both the close trade and its expenses pass
        /// validation.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // The close trade is validated together with the sell-quantity list, so the quantities
            // the user assigned are checked against the trade.
            PortfolioManager.Validation.Validator.DatabaseModel.CloseFuturesTradeObjectValidator closeFuturesTradeObjectValidator
                = new PortfolioManager.Validation.Validator.DatabaseModel.CloseFuturesTradeObjectValidator(
                    this.CloseFuturesTradeObject,
                    this.UserSellQuantitiesList);
            PortfolioManager.Validation.Validator.DatabaseModel.TradeExpenseObjectsValidator tradeExpenseObjectValidatorValidator
                = new PortfolioManager.Validation.Validator.DatabaseModel.TradeExpenseObjectsValidator(
                    this.TradeObject);

            // Both validators' errors are combined into one Errors object, so a single dialog
            // reports every problem at once.
            PortfolioManager.Util.Errors errors = PortfolioManager.Util.Errors.Merge(
                new PortfolioManager.Util.IReadOnlyErrors[]
                {
                    closeFuturesTradeObjectValidator.Errors,
                    tradeExpenseObjectValidatorValidator.Errors
                });

            // check if any validation errors occurred
            if (!errors.HasErrors)
            {
                // Saving happens only on the error-free path. The early return below keeps the
                // error dialog from opening after a successful save.
                ClosedTradesProvider.SaveSellQuantities(
                    this.CloseFuturesTradeObject,
                    this.UserSellQuantitiesList);
                
                // The session is refreshed before the window closes, so the session reflects the
                // saved sell quantities.
                Session.GetSession().Refresh();
                this.Close();
                return;
            }
            // Reached only when validation failed. The window stays open so the user can correct
            // the input.
            ValidationDialogs.ShowErrors(this, errors);
        }
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing requires a Yes answer to the confirmation box; any other answer leaves the
            // window and its state untouched.
            if (DevExpress.Xpf.Core.DXMessageBox.Show(
                this,
                global::ResourceStrings.Lookup(-467651953),
                global::ResourceStrings.Lookup(-467651917),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.Close();
            }
        }

		/// <summary>
		/// Opens the sell-quantity editor on this window's own list instance, so the user's changes
		/// there are what the OK handler later validates and saves.
		/// </summary>
		private void SellQuantitiesEdit_OnDefaultButtonClick(object sender, RoutedEventArgs e)
		{
		   DialogLauncher.ShowDialogSafely(
            () => new UserSellQuantitiesWindow(this.UserSellQuantitiesList),
            this);
        }

        /// <summary>
        /// The submission logic lives in CloseTradeWindowBinder, which receives the whole window.
        /// </summary>
        private void btn_SubmitCloseTrade_Click(object sender, RoutedEventArgs e)
        {
            CloseTradeWindowBinder.SubmitCloseTrade(this);
        }
		private void BtnAddTradingNote_OnClick(object sender, RoutedEventArgs e)
		{
            // Notes are queried from the close trade's note source and handed to the new-note
            // window, which therefore adds to this close trade's notes.
            var tradingNotes = this.closeTradeTradingNotesSession.QueryTradingNotes();

            DialogLauncher.ShowDialogSafely(
                () => new NewTradingNoteWindow(this.PortfolioManagerState, tradingNotes),
                this);
        }
        private void BtnEditTradingNote_OnClick(object sender, RoutedEventArgs e)
        {
            // The edit window opens only if the current note selection passes ValidateObject;
            // otherwise nothing happens here.
            if (ValidationDialogs.ValidateObject(this, this.SelectedTradingNoteObject))
            {
                var selectedItem = this.closeTradeTradingNotesSession.BuildTradingNoteSelection(this.SelectedTradingNoteObject);

                DialogLauncher.ShowDialogSafely(
                    () => new TradingNoteEditWindow(this.PortfolioManagerState, selectedItem),
                    this);
            }
        }
        private void btn_RemoveTradingNote_Click(object sender, RoutedEventArgs e)
        {
            // Because of short-circuit evaluation, the confirmation prompt appears only after the
            // selection has passed validation, and the note is removed only if both checks pass.
            if (ValidationDialogs.ValidateObject(this, this.SelectedTradingNoteObject)
                && ValidationDialogs.ConfirmAction(this))
            {
                this.closeTradeTradingNotesSession.TradingNotesSession.Remove(this.SelectedTradingNoteObject);
            }
        }


        private void BtnAddTradeExpense_OnClick(object sender, RoutedEventArgs e)
        {
            this.closeTradeExpensesSession.TradeExpensesSession.GetByKeys<PortfolioManager.DatabaseModel.TradeExpenseObject>(Array.Empty<object>());
        }
        private void BtnRemoveTradeExpense_OnClick(object sender, RoutedEventArgs e)
        {
            // Mirrors note removal: the expense is removed from the close trade's expense session
            // only when the selection is valid and the user confirms.
            if (ValidationDialogs.ValidateObject(this, this.SelectedTradeExpenseObject) && ValidationDialogs.ConfirmAction(this))
            {
                this.closeTradeExpensesSession.TradeExpensesSession.Remove(this.SelectedTradeExpenseObject);
            }
        }
        #endregion


        #region Properties
        /// <summary>
        /// Property This
        /// </summary>
        public ManagerWindowBase This
            => this;

        /// <summary>
        /// Property BusinessModelState
        /// </summary>
        public PortfolioManager.BusinessModel.IBusinessModelState BusinessModelState
            => this._businessModelState;
        /// <summary>
        /// Created once in the constructor and shared with the sell-quantity list.
        /// </summary>
        private readonly PortfolioManager.BusinessModel.IBusinessModelState _businessModelState;

        /// <summary>
        /// Property UserInterfaceState
        /// </summary>
        public TradeStateHolder UserInterfaceState
            => this.userInterfaceState;
        private readonly TradeStateHolder userInterfaceState;

        /// <summary>
        /// Property CurrencyState
        /// </summary>
        public TradeViewModel CurrencyState
            => this.currencyState;
        /// <summary>
        /// Holds the trade state whose account and currency the constructor fills from the close
        /// trade.
        /// </summary>
        private readonly TradeViewModel currencyState;


        /// <summary>
        /// Property ActiveAccountObjects
        /// </summary>
        public PortfolioManager.Collection.BindingList.ReadOnlyCustomBindingList<PortfolioManager.DatabaseModel.AccountObject> ActiveAccountObjects
            => Session.GetDividends().ActiveAccountObjects;
        /// <summary>
        /// Property CurrencyObjects
        /// </summary>
        
        public PortfolioManager.Collection.BindingList.ReadOnlyCustomBindingList<PortfolioManager.DatabaseModel.CurrencyObject> CurrencyObjects
            => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        /// <summary>
        /// Property SelectedInstrumentFormulaObject
        /// </summary>
        public PortfolioManager.DatabaseModel.InstrumentFormulaObject SelectedInstrumentFormulaObject
        {
            get
            {
                return this.selectedInstrumentFormulaObject;
            }
            set
            {
                // The last argument is built from the getter before SetProperty assigns the field,
                // so FormulaChangeLink receives the previous selection, not the new value.
                this.SetProperty(
                    ref this.selectedInstrumentFormulaObject,
                    value,
                    () => this.Get(() => this.SelectedInstrumentFormulaObject),
                    new FormulaChangeLink<PortfolioManager.DatabaseModel.InstrumentFormulaObject>(this.SelectedInstrumentFormulaObject));
            }
        }
        private InstrumentFormulaObject selectedInstrumentFormulaObject;
        
        /// <summary>
        /// Property InstrumentFormulaObjects
        /// </summary>
        public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects
        {
            get
            {
                // The futures formula list is loaded lazily on first access and then reused. Later
                // reads do not query again, even if formulas change in the database meanwhile.
                if (this.instrumentFormulaObject == null)
                {
                    // A fresh unit of work is created for this single query, and only formulas of
                    // InstrumentType.Futures are requested.
                    this.instrumentFormulaObject = EnumerableExtensions.ToBufferedList<InstrumentFormulaObject>(
                        InstrumentFormulaStore.FindByInstrumentType(
                            Session.GetSession().CreateUnitOfWork(),
                            false,
                            InstrumentType.Futures));
                }
                return this.instrumentFormulaObject;
            }
        }
        private ResultList<InstrumentFormulaObject> instrumentFormulaObject;

        /// <summary>
        /// Property OutputFieldFormulas
        /// </summary>
        public PortfolioManager.BusinessModel.OutputFieldFormulasList OutputFieldFormulas
        {
            get
            {
                return this.outputFieldFormulas;
            }
            set
            {
                // As with the formula selection, FormulaOutputHolder receives the value held
                // before this assignment.
                this.SetProperty(
                    ref this.outputFieldFormulas,
                    value,
                    () => this.Get(() => this.OutputFieldFormulas),
                    new FormulaOutputHolder<PortfolioManager.BusinessModel.OutputFieldFormulasList>(this.OutputFieldFormulas));
            }
        }
        private PortfolioManager.BusinessModel.OutputFieldFormulasList outputFieldFormulas;

        /// <summary>
        /// Property <see cref="CloseFuturesTradeObject"/>
        /// </summary>
        public PortfolioManager.DatabaseModel.CloseFuturesTradeObject CloseFuturesTradeObject
        {
            get
            {
                return this.closeFuturesTradeObject;
            }
        }
        /// <summary>
        /// Readonly and set once in the constructor; every close-trade property of this window
        /// returns this same object.
        /// </summary>
        private readonly PortfolioManager.DatabaseModel.CloseFuturesTradeObject closeFuturesTradeObject;

        /// <summary>
        /// Property <see cref="CloseMarginTradeBaseObject"/>
        /// </summary>
        public PortfolioManager.DatabaseModel.CloseMarginTradeBaseObject CloseMarginTradeBaseObject
        {
            get
            {
                // Returns the futures close trade viewed as its margin base type, so
                // margin-generic code sees the same instance.
                return this.CloseFuturesTradeObject;
            }
        }
        /// <summary>
        /// Property CloseTradeBaseObject
        /// </summary>
        public PortfolioManager.DatabaseModel.CloseTradeBaseObject CloseTradeBaseObject
        {
            get
            {
                // Returns the same close trade viewed as its close-trade base type.
                return this.CloseFuturesTradeObject;
            }
        }

        /// <summary>
        /// Property TradeObject
        /// </summary>
        public PortfolioManager.DatabaseModel.ITradeObject TradeObject
        {
            get
            {
                // The trade object used for expense validation and the account and currency setup
                // is the close trade, not the open trade.
                return this.CloseFuturesTradeObject;
            }
        }
        /// <summary>
        /// Property <see cref="OpenFuturesTradeObject"/>
        /// </summary>
        public PortfolioManager.DatabaseModel.OpenFuturesTradeObject OpenFuturesTradeObject
        {
            get
            {
                return this.openFuturesTradeObject;
            }
        }
        private readonly PortfolioManager.DatabaseModel.OpenFuturesTradeObject openFuturesTradeObject;
        /// <summary>
        /// Property <see cref="OpenMarginTradeBaseObject"/>
        /// </summary>
        public PortfolioManager.DatabaseModel.OpenMarginTradeBaseObject OpenMarginTradeBaseObject
        {
            get
            {
                // The open futures trade, viewed as its margin base type.
                return this.OpenFuturesTradeObject;
            }

        }
        /// <summary>
        /// Property OpenTradeBaseObject
        /// </summary>
        public PortfolioManager.DatabaseModel.OpenTradeBaseObject OpenTradeBaseObject
        {
            get
            {
                // The open futures trade, viewed as its open-trade base type.
                return this.OpenFuturesTradeObject;
            }
        }
        /// <summary>
        /// Exposes the list built in the constructor; the sell-quantity editor and the OK handler
        /// both use this one instance.
        /// </summary>
        public PortfolioManager.BusinessModel.UserSellQuantity.UserSellQuantitiesList UserSellQuantitiesList
        {
            get
            {
                return this.userSellQuantitiesList;
            }
        }
        
        private readonly PortfolioManager.BusinessModel.UserSellQuantity.UserSellQuantitiesList userSellQuantitiesList;
        /// <summary>
        /// Property TradeExpensesSession
        /// </summary>
        public IObjectCollection<PortfolioManager.DatabaseModel.TradeExpenseObject> TradeExpensesSession
            => this.closeTradeExpensesSession.TradeExpensesSession;
        /// <summary>
        /// Wraps the close trade's expense session; the TradeExpensesSession property and the add
        /// and remove handlers go through it.
        /// </summary>
        private readonly TradeExpenseRepository closeTradeExpensesSession;
        
        /// <summary>
        /// Property SelectedTradeExpenseObject
        /// </summary>
        public PortfolioManager.DatabaseModel.TradeExpenseObject SelectedTradeExpenseObject
        {
            get
            {
                return this.selectedTradeExpenseObject;
            }
            set
            {
                this.SetProperty(
                    ref this.selectedTradeExpenseObject,
                    value,
                    () => this.Get(() => this.SelectedTradeExpenseObject),
                    new TradeExpenseHolder<PortfolioManager.DatabaseModel.TradeExpenseObject>(this.SelectedTradeExpenseObject));
            }
        }
        private TradeExpenseObject selectedTradeExpenseObject;
        /// <summary>
        /// Property IsTradeExpenseObjectSelected
        /// </summary>
        public bool IsTradeExpenseObjectSelected
        {
            get
            {
                // True as soon as any expense is selected and false for null, so it follows
                // SelectedTradeExpenseObject exactly.
                return this.SelectedTradeExpenseObject != null;
            }
        }
         /// <summary>
        /// Property TradingNotesSession
        /// </summary>
        public IObjectCollection<PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject> TradingNotesSession
            => this.closeTradeTradingNotesSession.TradingNotesSession;
        /// <summary>
        /// Wraps the close trade's trading-note session; the note handlers query, build selections
        /// and remove through it.
        /// </summary>
        private readonly TradingNotesDataSource closeTradeTradingNotesSession;
        
        /// <summary>
        /// Property SelectedTradingNoteObject
        /// </summary>
        public PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject SelectedTradingNoteObject
        {
            get
            {
                return this.selectedTradingNoteObject;
            }
            set
            {
                // SelectedTradingNoteHolder receives the note that was selected before the
                // assignment.
                this.SetProperty(
                    ref this.selectedTradingNoteObject,
                    value,
                    () => this.Get(() => this.SelectedTradingNoteObject),
                    new SelectedTradingNoteHolder<PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject>(this.SelectedTradingNoteObject));
            }
        }
        private TradingNoteObject selectedTradingNoteObject;
        #endregion

        /// <summary>
        /// Keeps the collection of close trades passed in by the caller. The close trade and the
        /// change logger were both created from it in the constructor.
        /// </summary>
        private readonly IObjectCollection<PortfolioManager.DatabaseModel.CloseTradeBaseObject> _closeTradeBaseObjectSession;
        private readonly ModelChangeLogger<PortfolioManager.DatabaseModel.CloseTradeBaseObject> closeTradeChangeLogger;
        private readonly PropertyChangedLinks _propertyChangedLinks;
    }
}
