/*
 * Drives a WPF dialog for editing the closing of a forex trade, shown against the opening trade it
 * closes. The constructor builds the shared business state, the sell-quantity list, and the
 * expense and note sources. It then creates the change logger, links property-change notifications
 * and applies the currency and formula defaults before the XAML is loaded. The button handlers
 * edit expenses, notes and sell quantities through dialogs that work on this window's collections.
 * OK validates the trade and its expenses together, syncs sell quantities, refreshes the session
 * and closes.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using PortfolioManager.BusinessModel;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Localization.UI.Resources;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;
namespace Views
{
	/// <summary>
	/// Interaktionslogik für CloseForexTradeWindow.xaml
	/// </summary>
	[ViewName("EditCloseForexTrade")]
	public sealed partial class CloseForexTradeWindow : ManagerWindowBase, ITradeEntryForexWindow, IMarginTradeWindow, ICloseTradeWindow, ITradeWindow, INotifyPropertyChanged
	{
		/// <summary>
		/// Every trade property below reads the close trade through Current() on each access, so
		/// they all follow whatever object this set currently holds.
		/// </summary>
		private readonly IPersistentObjectSet<CloseForexTradeObject> m_TradeObject;
		private readonly TradeExpenseRepository m_TradeExpenseUserControl;
		private readonly TradingNotesDataSource m_TradingNotesUserControl;
		private readonly ModelChangeLogger<CloseForexTradeObject> m_ChangeLogger;
		private readonly PropertyChangedLinks m_PropertyChangedLinks;
		private InstrumentFormulaObject m_SelectedInstrumentFormulaObject;
		/// <summary>
		/// Starts as null and is filled on the first read of InstrumentFormulaObjects.
		/// </summary>
		private ResultList<InstrumentFormulaObject> m_InstrumentFormulaObjectsList;
		private OutputFieldFormulasList m_OutputFieldFormulas;
		private readonly UserSellQuantitiesList m_UserSellQuantitiesList;
		private TradeExpenseObject m_SelectedTradeExpenseObject;
		private TradingNoteObject m_SelectedTradingNoteObject;

		/// <summary>
		///     Konstruktor
		/// </summary>
		public CloseForexTradeWindow(UserSession portfolioManagerState, IPersistentObjectSet<CloseForexTradeObject> tradeObject) : base(portfolioManagerState, tradeObject.GetSession())
		{
			// Built first because the sell-quantity list a few lines down takes it as a
			// constructor argument.
			BusinessModelState = new BusinessModelStateImpl(portfolioManagerState,
				Session.GetSession());
			m_PropertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
			m_TradeObject = tradeObject;
			// Read once here into a get-only property, so the opening trade stays fixed for the
			// life of the window even if the current close trade changes.
			OpenForexTradeObject = CloseForexTradeObject.FirstOpenForexTradeObject;
			// The assignment strategy comes from the global application settings at construction
			// time, so a settings change affects only windows opened afterwards.
			m_UserSellQuantitiesList = new UserSellQuantitiesList(BusinessModelState,
				AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType, CloseTradeBaseObject);

			// The TradeExpensesSession property reads from this field, so it must be set before
			// anything uses that property.
			m_TradeExpenseUserControl = new TradeExpenseRepository(Session.GetSession(), false, CloseForexTradeObject);

			// Trading-Notes
			m_TradingNotesUserControl = new TradingNotesDataSource(Session.GetSession(), false, CloseForexTradeObject);


			// Has to run after the expense and note sources are created, because
			// TradeExpensesSession and TradingNotesSession read through those fields and would hit
			// null if this moved earlier.
			m_ChangeLogger = ClosedTradesProvider.CreateCloseTrade(Session.UserObject, tradeObject, CloseForexTradeObject, TradeExpensesSession, TradingNotesSession);

			// Both state objects must exist before the helper calls below, which read
			// CurrencyState.TradeState and pass UserInterfaceState on.
			UserInterfaceState = new TradeStateHolder();
			CurrencyState = new TradeViewModel();

			// Dependency-Props initialisieren
			TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);
			// These links forward changes through RaisePropertyChanged, which was handed to
			// PropertyChangedLinks when it was created.
			TradeWindowHelpers.LinkTradeWindowProperties(m_PropertyChangedLinks, this);
			CloseTradeWindowBinder.BindSelectedInstrumentFormula(m_PropertyChangedLinks, this);
			CloseTradeWindowBinder.BindCloseTradeQuantities(m_PropertyChangedLinks, this);
			// Applied after the links are set up, so a formula chosen here also reaches the linked
			// properties.
			TradeWindowHelpers.ApplyForexDefaultFormula(this);
			TradeFormStateUpdater.ApplyCurrencyConversionState(CurrencyState, UserInterfaceState);

			// Called last, so XAML bindings resolve against properties that are already filled in.
			this.InitializeComponent();
		}

		/// <inheritdoc />
		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencies)
		{
			base.InitializePropertyDependencyTree(dependencies);
			// IsTradeExpenseObjectSelected is computed and has no setter of its own, so it only
			// raises a change notification through this dependency on SelectedTradeExpenseObject.
			this.PropertyChangeDependsOn(dependencies, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
		}

		/// <inheritdoc />
		public ManagerWindowBase This => this;

		/// <summary>
		///     Gibt eine Instanz von IBusinessModelState zurück.
		/// </summary>
		public IBusinessModelState BusinessModelState { get; }

		/// <summary>
		///     Gibt ein UserInterfaceState-Objekt zurück.
		/// </summary>
		/// <value>The user interface state.</value>
		public TradeStateHolder UserInterfaceState { get; }

		/// <summary>
		///     Gibt den Währungszustand des Geschäfts zurück.
		/// </summary>
		public TradeViewModel CurrencyState { get; }

		/// <summary>
		///     Gibt eine Liste der aktiven Objekte zurück.
		/// </summary>
		public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects =>
			Session.GetDividends().ActiveAccountObjects;

		/// <summary>
		///     Beinhaltet alle verfügbaren Währungen.
		/// </summary>
		public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects =>
			Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

		/// <inheritdoc />
		public InstrumentFormulaObject SelectedInstrumentFormulaObject
		{
			get => m_SelectedInstrumentFormulaObject;
			set
			{
				// SetProperty takes the property name from the lambda and raises the notification
				// that drives the formula binding linked in the constructor.
				SetProperty(ref m_SelectedInstrumentFormulaObject, value,
					() => SelectedInstrumentFormulaObject);
			}
		}

		/// <inheritdoc />
		public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects
		{
			get
			{
				// On first access this opens a new unit of work, runs the forex formula query and
				// buffers the result. Later reads return the cached list without querying again.
				return m_InstrumentFormulaObjectsList ?? (m_InstrumentFormulaObjectsList =
					EnumerableExtensions.ToBufferedList(
						InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false,
							InstrumentType.Forex)));
			}
		}

		/// <inheritdoc />
		public OutputFieldFormulasList OutputFieldFormulas
		{
			get => m_OutputFieldFormulas;
			// Setting a new list raises a notification under the name OutputFieldFormulas so bound
			// views refresh.
			set => SetProperty(ref m_OutputFieldFormulas, value, () => OutputFieldFormulas);
		}

		/// <summary>
		///     Das aktuell bearbeitete Einzelhandels-Fx-Schließungsgeschäft.
		/// </summary>
		public CloseForexTradeObject CloseForexTradeObject => m_TradeObject.Current();

		/// <inheritdoc />
		public CloseMarginTradeBaseObject CloseMarginTradeBaseObject => CloseForexTradeObject;

		/// <inheritdoc />
		public CloseTradeBaseObject CloseTradeBaseObject => CloseForexTradeObject;

		/// <inheritdoc />
		public ITradeObject TradeObject => CloseForexTradeObject;

		/// <summary>
		///     Das Einzelhandels-Fx-Eröffnungsgeschäft welches gerde geschlossen wird.
		/// </summary>
		public OpenForexTradeObject OpenForexTradeObject { get; }

		/// <inheritdoc />
		public OpenMarginTradeBaseObject OpenMarginTradeBaseObject => OpenForexTradeObject;

		/// <inheritdoc />
		public OpenTradeBaseObject OpenTradeBaseObject => OpenForexTradeObject;

		/// <summary>
		///     Alle Verkaufsmengen des Geschäfts.
		/// </summary>
		public UserSellQuantitiesList UserSellQuantitiesList => m_UserSellQuantitiesList;

		/// <summary>
		///     Alle Gebühren des Geschäfts.
		/// </summary>
		public IObjectCollection<TradeExpenseObject> TradeExpensesSession => m_TradeExpenseUserControl.TradeExpensesSession;

		/// <summary>
		///     Die ausgewählte <see cref="TradeExpenseObject" />.
		/// </summary>
		public TradeExpenseObject
			SelectedTradeExpenseObject
		{
			get => m_SelectedTradeExpenseObject;
			// Each change also notifies IsTradeExpenseObjectSelected through the dependency
			// registered above.
			set => SetProperty(ref m_SelectedTradeExpenseObject, value,
				() => SelectedTradeExpenseObject);
		}

		/// <inheritdoc />
		public bool IsTradeExpenseObjectSelected => SelectedTradeExpenseObject != null;

		/// <summary>
		///     Alle Notizen des Geschäfts.
		/// </summary>
		public IObjectCollection<TradingNoteObject> TradingNotesSession => m_TradingNotesUserControl.TradingNotesSession;

		/// <summary>
		///     Die ausgewählte <see cref="TradingNoteObject" />.
		/// </summary>
		public TradingNoteObject
			SelectedTradingNoteObject
		{
			get => m_SelectedTradingNoteObject;
			// Read by the note handlers, which check it before they edit or remove anything.
			set => SetProperty(ref m_SelectedTradingNoteObject, value,
				() => SelectedTradingNoteObject);
		}

		private void ButtonInfo_OnHasModifiedChanged(object sender, RoutedEventArgs e)
		{
			// The window closes only when the user answers Yes. On No it stays open and keeps its
			// edits.
			if (DXMessageBox.Show(this, Strings.kCloseWindowQuestion, Strings.kDiscardChanges, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				Close();
		}

		private void ButtonInfo_OnDefaultButtonClick(object sender, RoutedEventArgs e)
		{
			// Passes this window's own list instance, the same one that BtnOk_Click later
			// validates and syncs.
			DialogLauncher.ShowDialogSafely(() => new UserSellQuantitiesWindow(UserSellQuantitiesList), this);
		}

		private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
		{
			// Delegates to the shared binder with this window as context.
			CloseTradeWindowBinder.SubmitCloseTrade(this);
		}

		private void BtnAddExpense_OnClick(object sender, RoutedEventArgs e)
		{
			m_TradeExpenseUserControl.TradeExpensesSession.GetByKeys<TradeExpenseObject>();
		}

		private void BtnRemoveExpense_OnClick(object sender, RoutedEventArgs e)
		{
			// Because of short-circuit evaluation, the confirmation only appears after the
			// selection passes validation, and removal only happens when both checks succeed.
			if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject) && ValidationDialogs.ConfirmAction(this))
				m_TradeExpenseUserControl.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
		}

		private void BtnAddNote_Click(object sender, RoutedEventArgs e)
		{
			// The note collection is fetched before the dialog is created and is then passed into
			// it.
			var tradingNotes = m_TradingNotesUserControl.QueryTradingNotes();
			DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNotes), this);
		}

		private void BtnEditNote_Click(object sender, RoutedEventArgs e)
		{
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
			{
				// The selection is built only after validation succeeds, so it is never built from
				// an invalid selected note.
				var tradingNoteSelection = m_TradingNotesUserControl.BuildTradingNoteSelection(SelectedTradingNoteObject);
				DialogLauncher.ShowDialogSafely(() =>
					new TradingNoteEditWindow(PortfolioManagerState, tradingNoteSelection), this);
			}
		}

		private void BtnRemoveNote_Click(object sender, RoutedEventArgs e)
		{
			// Works the same way as expense removal: validate first, then confirm, then remove
			// from the notes collection.
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject) && ValidationDialogs.ConfirmAction(this))
				m_TradingNotesUserControl.TradingNotesSession.Remove(SelectedTradingNoteObject);
		}

		private void BtnOk_Click(object sender, RoutedEventArgs e)
		{
			// Both validators run on every OK click, and their errors are merged so a single
			// dialog can report trade and expense problems together.
			var closeForexTradeObjectValidator = new CloseForexTradeObjectValidator(CloseForexTradeObject, UserSellQuantitiesList);
			var tradeExpenseObjectsValidator = new TradeExpenseObjectsValidator(TradeObject);

			var errors = Errors.Merge(closeForexTradeObjectValidator.Errors, tradeExpenseObjectsValidator.Errors);

			if (errors.HasErrors == false)
			{
				// Sell quantities are written to the trade before the session refresh that commits
				// the changes, and the window closes only after both steps succeed.
				ClosedTradesProvider.SyncSellQuantities(CloseForexTradeObject, UserSellQuantitiesList);

				// Alle Änderungen übernehmen
				Session.GetSession().Refresh();

				Close();
			}
			else
			{
				// On failure the window stays open and none of the sync, refresh or close steps
				// run.
				ValidationDialogs.ShowErrors(this, errors);
			}
		}
	}
}
