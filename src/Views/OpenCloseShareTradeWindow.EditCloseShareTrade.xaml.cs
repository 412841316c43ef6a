/*
 * Edits an existing close share trade in a window. The constructor builds each collaborator from
 * the passed persistent object set and wires property-change links before the XAML is loaded. The
 * click handlers manage trading notes, trade expenses and the sell quantity dialog. The close
 * trade itself is not held in a field: each access goes through the object set's Current(), and
 * the close base and trade views both read it through that property. The sell quantities list, the
 * expense repository and the notes source are built once and shared by the handlers and the bound
 * properties. Save refreshes the session and closes only when both validators report no errors.
 */
using System.ComponentModel;
using PortfolioManager.BusinessModel;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
    /// <summary>
    ///     Interaction logic for EditCloseShareTradeWindow.
    /// </summary>
    [ViewName("EditCloseShareTrade")]
    public sealed partial class EditCloseShareTradeWindow : ManagerWindowBase, IShareTradeWindow, ICloseTradeWindow,
        ITradeWindow, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Source of the edited trade. The CloseShareTradeObject property reads its Current() on
        /// every access, so this must be assigned before anything in the constructor touches that
        /// property.
        /// </summary>
        private readonly IPersistentObjectSet<CloseShareTradeObject> _originalEditCloseShareTradeObject;
        private readonly TradingNotesDataSource _editCloseShareTradeListener;
        private readonly TradeExpenseRepository _editTradeExpenseListener;
        private readonly ModelChangeLogger<CloseShareTradeObject> _editCloseShareTradeObjectSession;
        private readonly PropertyChangedLinks _editPropertyChangedLinks;
        private readonly IBusinessModelState _editBusinessModelState;
        private readonly TradeStateHolder _editUserInterfaceState;
        private readonly TradeViewModel _editCurrencyState;
        private InstrumentFormulaObject _editSelectedInstrument;
        /// <summary>
        /// Null until InstrumentFormulaObjects is first read, then holds the loaded list.
        /// </summary>
        private ResultList<InstrumentFormulaObject> _editInstrumentFormulaObjects;
        private OutputFieldFormulasList _editOutputFieldFormulas;
        private readonly OpenShareTradeObject _editOpenShareTradeObject;
        private readonly UserSellQuantitiesList _editUserSellQuantitiesList;
        private TradeExpenseObject _editSelectedTradeExpenseObject;
        private TradingNoteObject _editSelectedTradingNoteObject;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="EditCloseShareTradeWindow" /> class.
        /// </summary>
        public EditCloseShareTradeWindow(UserSession userSession,
            IPersistentObjectSet<CloseShareTradeObject> originalEditCloseShareTradeObject) : base(userSession,
            originalEditCloseShareTradeObject.GetSession())
        {
            // Created first because BusinessModelState returns this field, and that property is
            // passed to the sell quantities list further down.
            _editBusinessModelState = new BusinessModelStateImpl(userSession, Session.GetSession());

            // Must exist before the link and bind helpers below, which register their links
            // through it; changes it raises go to RaisePropertyChanged.
            _editPropertyChangedLinks = new PropertyChangedLinks(

                // ReSharper disable once ExplicitCallerInfoArgument
                RaisePropertyChanged);

            // Assigned before any use of CloseShareTradeObject or CloseTradeBaseObject in this
            // constructor, since both properties read this field.
            _originalEditCloseShareTradeObject = originalEditCloseShareTradeObject;

            // Taken once into a readonly field, so OpenShareTradeObject keeps this value even if
            // the set's Current() later returns a different trade.
            _editOpenShareTradeObject = CloseShareTradeObject.FirstOpenShareTradeObject;

            // Uses the close-trade assignment strategy from the user's app settings, with the
            // current close trade as the base object.
            _editUserSellQuantitiesList = new UserSellQuantitiesList(BusinessModelState,
                AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType,
                CloseTradeBaseObject);

            // The expense repository and notes source both get the same session and the current
            // close trade. They must exist before the close trade session below, which takes their
            // child sessions.
            _editTradeExpenseListener = new TradeExpenseRepository(Session.GetSession(), false,
                CloseShareTradeObject);

            _editCloseShareTradeListener = new TradingNotesDataSource(Session.GetSession(), false,
                CloseShareTradeObject);

            // Combines the original object set, the current trade and the two child sessions from
            // the repository and notes source above.
            _editCloseShareTradeObjectSession = ClosedTradesProvider.CreateCloseTrade<CloseShareTradeObject>(
                Session.UserObject, originalEditCloseShareTradeObject,
                CloseShareTradeObject,
                _editTradeExpenseListener.TradeExpensesSession, _editCloseShareTradeListener.TradingNotesSession);

            _editUserInterfaceState = new TradeStateHolder();

            // Both state holders must be in place before the helpers below, which reach them
            // through the UserInterfaceState and CurrencyState properties.
            _editCurrencyState = new TradeViewModel();

            // Reads CurrencyState.TradeState, so it relies on the currency state created just
            // above.
            TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);

            // The link and bind calls that follow all register on the shared links object and read
            // this window through its interface properties.
            TradeWindowHelpers.LinkTradeWindowProperties(_editPropertyChangedLinks, this);

            CloseTradeWindowBinder.BindSelectedInstrumentFormula(_editPropertyChangedLinks, this);

            CloseTradeWindowBinder.BindCloseTradeQuantities(_editPropertyChangedLinks, this);

            TradeWindowHelpers.ApplyShareDefaultFormula(this);

            // Runs with both state holders already filled by the steps above.
            TradeFormStateUpdater.ApplyCurrencyConversionState(CurrencyState, UserInterfaceState);

            // XAML is loaded last, so bindings find every field and link already set.
            InitializeComponent();
        }

        /// <inheritdoc />
        public override void InitializePropertyDependencyTree(
            PropertyDependencyTree<string, string> dependencyDictionary)
        {
            base.InitializePropertyDependencyTree(dependencyDictionary);

            // A change notification for SelectedTradeExpenseObject now also raises one for
            // IsTradeExpenseObjectSelected, which is computed from it and has no field of its own.
            this.PropertyChangeDependsOn(dependencyDictionary, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
        }

        #endregion

        #region Events

        private void Save(object sender, System.Windows.RoutedEventArgs e)
        {
            // Validates the current trade against the shared sell quantities list, and separately
            // validates the trade's expenses.
            CloseShareTradeObjectValidator closeShareTradeObjectValidator =
                new CloseShareTradeObjectValidator(CloseShareTradeObject, UserSellQuantitiesList);

            TradeExpenseObjectsValidator tradeExpenseObjectsValidator =
                new TradeExpenseObjectsValidator(TradeObject);

            // Both error sets are merged so the user sees all problems at once; if either has
            // errors, nothing is synced.
            Errors errors =
                Errors.Merge(new IReadOnlyErrors[] {closeShareTradeObjectValidator.Errors, tradeExpenseObjectsValidator.Errors});

            if (!errors.HasErrors)
            {
                // Runs only after a clean validation: sell quantities are synced into the trade,
                // then the session is refreshed, then the window closes.
                ClosedTradesProvider.SyncSellQuantities(CloseShareTradeObject, UserSellQuantitiesList);

                Session.GetSession().Refresh();

                Close();
            }
            else
            {
                // The window stays open, so the user can correct the input and save again.
                ValidationDialogs.ShowErrors(this, errors);
            }
        }

        private void Cancel(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closes only on Yes; any other answer leaves the window and its edits as they are.
            if (DevExpress.Xpf.Core.DXMessageBox.Show(this,
                    ResourceStrings.Lookup(-467651953),
                    ResourceStrings.Lookup(-467651917), System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                Close();
            }
        }

        private void RefreshCloseOrderSummaryWindow(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog works on the same UserSellQuantitiesList instance that Save validates and
            // syncs.
            DialogLauncher.ShowDialogSafely(() => new UserSellQuantitiesWindow(UserSellQuantitiesList), this);
        }

        private void SubmitCloseTrade(object sender, System.Windows.RoutedEventArgs e)
        {
            CloseTradeWindowBinder.SubmitCloseTrade(this);
        }

        private void OpenManageTradingNoteWindow(object sender, System.Windows.RoutedEventArgs e)
        {
            // The note source is queried before the dialog is built, so the lambda captures a
            // query that is already prepared.
            IObjectSet<TradingNoteObject> tradingNoteSource = _editCloseShareTradeListener.QueryTradingNotes();

            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNoteSource), this);
        }

        private void OpenEditTradingNoteWindow(object sender, System.Windows.RoutedEventArgs e)
        {
            // Without a selection that passes ValidateObject, no dialog opens.
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                IModelSource<TradingNoteObject, TradingNoteObject> selectTransform =
                    _editCloseShareTradeListener.BuildTradingNoteSelection(SelectedTradingNoteObject);

                DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, selectTransform), this);
            }
        }

        private void RemoveCloseShareTrade(object sender, System.Windows.RoutedEventArgs e)
        {
            // Removes the selected trading note from the notes session. The && short-circuits, so
            // confirmation is asked only after the selection passes validation.
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject) &&
                ValidationDialogs.ConfirmAction(this))
            {
                _editCloseShareTradeListener.TradingNotesSession.Remove(SelectedTradingNoteObject);
            }
        }

        private void RemoveTradeExpense(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same pattern for expenses: validate the selection, then confirm, then remove it from
            // the expense session.
            if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject) &&
                ValidationDialogs.ConfirmAction(this))
            {
                _editTradeExpenseListener.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
            }
        }

        private void AddTradeExpense(object sender, System.Windows.RoutedEventArgs e)
        {
            _editTradeExpenseListener.TradeExpensesSession.GetByKeys<TradeExpenseObject>();
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        public ManagerWindowBase This => this;

        /// <inheritdoc />
        public IBusinessModelState BusinessModelState => _editBusinessModelState;

        /// <inheritdoc />
        public TradeStateHolder UserInterfaceState => _editUserInterfaceState;

        /// <inheritdoc />
        public TradeViewModel CurrencyState => _editCurrencyState;

        /// <inheritdoc />
        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects =>
            Session.GetDividends().ActiveAccountObjects;

        /// <inheritdoc />
        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects =>
            Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        /// <inheritdoc />
        public InstrumentFormulaObject SelectedInstrumentFormulaObject
        {
            get => (_editSelectedInstrument);
            // The link object receives the previous selection, because its constructor argument is
            // evaluated before SetProperty stores the new value.
            set => SetProperty(ref _editSelectedInstrument, value,
                () => this.Get(() => SelectedInstrumentFormulaObject),
                new FormulaChangeLink<InstrumentFormulaObject>(SelectedInstrumentFormulaObject));
        }

        /// <inheritdoc />
        public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects {
            get
            {
                // Loaded on first read with a fresh unit of work, filtered to share instruments
                // and buffered; later reads return the same list.
                if (_editInstrumentFormulaObjects == null)
                {
                    _editInstrumentFormulaObjects =
                        EnumerableExtensions.ToBufferedList<InstrumentFormulaObject>(
                            InstrumentFormulaStore.FindByInstrumentType(
                                Session.GetSession().CreateUnitOfWork(), false, InstrumentType.Share));
                }

                return _editInstrumentFormulaObjects;
            }
        }

        /// <inheritdoc />
        public OutputFieldFormulasList OutputFieldFormulas
        {
            get => (_editOutputFieldFormulas);
            // As with the instrument selection, the holder is built with the previous list,
            // because its argument is read before the field changes.
            set => SetProperty(ref _editOutputFieldFormulas, value,
                () => this.Get(() => OutputFieldFormulas),
                new FormulaOutputHolder<OutputFieldFormulasList>(OutputFieldFormulas));
        }

        /// <inheritdoc />
        public CloseShareTradeObject CloseShareTradeObject => _originalEditCloseShareTradeObject.Current();

        /// <inheritdoc />
        public CloseTradeBaseObject CloseTradeBaseObject => CloseShareTradeObject;

        /// <inheritdoc />
        public OpenShareTradeObject OpenShareTradeObject => _editOpenShareTradeObject;

        /// <inheritdoc />
        public OpenTradeBaseObject OpenTradeBaseObject => OpenShareTradeObject;

        /// <inheritdoc />
        public ITradeObject TradeObject => CloseShareTradeObject;

        /// <inheritdoc />
        public UserSellQuantitiesList UserSellQuantitiesList => _editUserSellQuantitiesList;

        /// <inheritdoc />
        public IObjectCollection<TradeExpenseObject> TradeExpensesSession => _editTradeExpenseListener.TradeExpensesSession;

        /// <inheritdoc />
        public TradeExpenseObject SelectedTradeExpenseObject
        {
            get => (_editSelectedTradeExpenseObject);
            // A change here also notifies IsTradeExpenseObjectSelected through the dependency tree
            // set up in InitializePropertyDependencyTree.
            set => SetProperty(ref _editSelectedTradeExpenseObject, value,
                () => this.Get(() => SelectedTradeExpenseObject),
                new TradeExpenseHolder<TradeExpenseObject>(SelectedTradeExpenseObject));
        }

        /// <inheritdoc />
        public bool IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;

        /// <inheritdoc />
        public IObjectCollection<TradingNoteObject> TradingNotesSession => _editCloseShareTradeListener.TradingNotesSession;

        /// <inheritdoc />
        public TradingNoteObject SelectedTradingNoteObject
        {
            get => (_editSelectedTradingNoteObject);
            // The holder gets the previously selected note; the new value is stored by SetProperty
            // afterwards.
            set => SetProperty(ref _editSelectedTradingNoteObject, value,
                () => this.Get(() => SelectedTradingNoteObject),
                new SelectedTradingNoteHolder<TradingNoteObject>(SelectedTradingNoteObject));
        }

        #endregion
    }
}
