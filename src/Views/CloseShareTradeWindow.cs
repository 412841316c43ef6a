#pragma warning disable CS1591
#pragma warning disable CS1573
#pragma warning disable CS1572
#pragma warning disable CS1570
#pragma warning disable CS1587
#pragma warning disable CS1584
#pragma warning disable CS1574
#pragma warning disable CS0105
#pragma warning disable CS8019
#pragma warning disable CS1591
#pragma warning disable CS1573
#pragma warning disable CS1572
#pragma warning disable CS1570
#pragma warning disable CS1587
#pragma warning disable CS1584
#pragma warning disable CS1574
#pragma warning disable CS0105
#pragma warning disable CS8019

#pragma warning restore CS0105
#pragma warning restore CS1570
#pragma warning restore CS1572
#pragma warning restore CS1573
#pragma warning restore CS1574
#pragma warning restore CS1584
#pragma warning restore CS1587
#pragma warning restore CS8019

using PortfolioManager.UI.Window.Trade.Entry.Common;

namespace Views {
	/// <summary>
	/// Interaction logic for NewCloseShareTrade.xaml.
	/// </summary>
	[ViewName(@"NewCloseShareTrade")]
	public sealed class CloseShareTradeWindow : ManagerWindowBase, IShareTradeWindow, PortfolioManager.UI.Window.Trade.Entry.Common.ICloseTradeWindow, PortfolioManager.UI.Window.Trade.Entry.Common.ITradeWindow, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {
		/* Instance fields and auto-properties */
		private readonly IObjectCollection<PortfolioManager.DatabaseModel.CloseTradeBaseObject> closeTrades;
		private readonly TradeExpenseRepository tradeExpenseRepository;
		private readonly TradingNotesDataSource tradingNotesDataSource;
		private readonly ModelChangeLogger<PortfolioManager.DatabaseModel.CloseTradeBaseObject> changeLogger;
		private readonly PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks propertyChangedLinks;
		private readonly PortfolioManager.BusinessModel.IBusinessModelState businessModelState;
		private readonly TradeStateHolder userInterfaceState;
		private readonly TradeViewModel currencyState;
		private PortfolioManager.DatabaseModel.InstrumentFormulaObject selectedInstrumentFormulaObject;
		private ResultList<PortfolioManager.DatabaseModel.InstrumentFormulaObject> instrumentFormulaObjects;
		private PortfolioManager.BusinessModel.OutputFieldFormulasList outputFieldFormulas;
		private readonly PortfolioManager.DatabaseModel.CloseShareTradeObject closeShareTradeObject;
		private readonly PortfolioManager.DatabaseModel.OpenShareTradeObject openShareTradeObject;
		private readonly PortfolioManager.BusinessModel.UserSellQuantity.UserSellQuantitiesList userSellQuantitiesList;
		private PortfolioManager.DatabaseModel.TradeExpenseObject selectedTradeExpenseObject;
		private PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject selectedTradingNoteObject;
		/* Components and their types. */
		internal DevExpress.Xpf.Editors.ButtonEdit sellQuantityEdit;
		internal System.Windows.Controls.Button HelpButton;
		internal System.Windows.Controls.Button RemoveExpenseButton;
		internal System.Windows.Controls.Button AddExpenseButton;
		internal System.Windows.Controls.Button AddTradingNoteButton;
		internal System.Windows.Controls.Button EditTradingNoteButton;
		internal System.Windows.Controls.Button RemoveTradingNoteButton;
		internal System.Windows.Controls.Button CancelButton;
		internal System.Windows.Controls.Button SaveButton;
		/// <summary>
		/// <c>true</c> once <see cref="InitializeComponent"/> has been called.
		/// </summary>
		private bool contentLoaded;
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="userSession">The user session.</param>
		/// <param name="closeTrades">The collection of closing trades.</param>
		/// <param name="openShareTradeObject">The open share trade to close.</param>
		public CloseShareTradeWindow(UserSession userSession, IObjectCollection<PortfolioManager.DatabaseModel.CloseTradeBaseObject> closeTrades, PortfolioManager.DatabaseModel.OpenShareTradeObject openShareTradeObject) : base(userSession, closeTrades.GetSession()) {
			businessModelState = new BusinessModelStateImpl(userSession, Session.GetSession());
			propertyChangedLinks = new PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks(new System.Action<string>(RaisePropertyChanged));
			this.closeTrades = closeTrades;
			this.openShareTradeObject = openShareTradeObject;
			closeShareTradeObject = ClosedTradesProvider.CreateShareClose(closeTrades, openShareTradeObject);
			userSellQuantitiesList = new PortfolioManager.BusinessModel.UserSellQuantity.UserSellQuantitiesList(BusinessModelState, AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType, openShareTradeObject);
			tradeExpenseRepository = new TradeExpenseRepository(Session.GetSession(), false, CloseShareTradeObject);
			tradingNotesDataSource = new TradingNotesDataSource(Session.GetSession(), false, CloseShareTradeObject);
			changeLogger = ClosedTradesProvider.CreateCloseTrade<PortfolioManager.DatabaseModel.CloseTradeBaseObject>(Session.UserObject, closeTrades, CloseTradeBaseObject, tradeExpenseRepository.TradeExpensesSession, tradingNotesDataSource.TradingNotesSession);
			userInterfaceState = new TradeStateHolder();
			currencyState = new TradeViewModel();
			TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);
			TradeWindowHelpers.LinkTradeWindowProperties(propertyChangedLinks, this);
			CloseTradeWindowBinder.BindSelectedInstrumentFormula(propertyChangedLinks, this);
			CloseTradeWindowBinder.BindCloseTradeQuantities(propertyChangedLinks, this);
			TradeWindowHelpers.ApplyShareDefaultFormula(this);
			InitializeComponent();
		}

		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencyTree) {
			base.InitializePropertyDependencyTree(dependencyTree);
			this.PropertyChangeDependsOn<bool, PortfolioManager.DatabaseModel.TradeExpenseObject>(dependencyTree, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
		}
		private void SaveButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			PortfolioManager.Validation.Validator.DatabaseModel.CloseShareTradeObjectValidator tradeValidator = new PortfolioManager.Validation.Validator.DatabaseModel.CloseShareTradeObjectValidator(CloseShareTradeObject, UserSellQuantitiesList);
			PortfolioManager.Validation.Validator.DatabaseModel.TradeExpenseObjectsValidator expensesValidator = new PortfolioManager.Validation.Validator.DatabaseModel.TradeExpenseObjectsValidator(TradeObject);
			PortfolioManager.Util.Errors errors = PortfolioManager.Util.Errors.Merge(new PortfolioManager.Util.IReadOnlyErrors[]{tradeValidator.Errors, expensesValidator.Errors});
			if (!errors.HasErrors) {
				ClosedTradesProvider.SaveSellQuantities(CloseShareTradeObject, UserSellQuantitiesList);
				Session.GetSession().Refresh();
				this.Close();
			} else {
				ValidationDialogs.ShowErrors(this, errors);
			}
		}
		private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			if (DevExpress.Xpf.Core.DXMessageBox.Show(this, ResourceStrings.Lookup(-467651953), ResourceStrings.Lookup(-467651917), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes) {
				this.Close();
			}
		}
		private void SellQuantityEdit_DefaultButtonClick(object sender, System.Windows.RoutedEventArgs e) {
			DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(() => {
				UserSellQuantitiesWindow sellQuantitiesWindow = new UserSellQuantitiesWindow(UserSellQuantitiesList);
				return sellQuantitiesWindow;
			} ), this);
		}
		private void HelpButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			CloseTradeWindowBinder.SubmitCloseTrade(this);
		}
		private void AddTradingNoteButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			IObjectSet<PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject> noteSession = tradingNotesDataSource.QueryTradingNotes();
			DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(() => new NewTradingNoteWindow(PortfolioManagerState, noteSession)), this);
		}
		private void EditTradingNoteButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject)) {
				IModelSource<PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject, PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject> noteSelector = tradingNotesDataSource.BuildTradingNoteSelection(SelectedTradingNoteObject);
				DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(() => new TradingNoteEditWindow(PortfolioManagerState, noteSelector)), this);
			}
		}
		private void RemoveTradingNoteButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject)) {
				if (ValidationDialogs.ConfirmAction(this)) {
					tradingNotesDataSource.TradingNotesSession.Remove(SelectedTradingNoteObject);
				}
			}
		}
		/// <summary>
		/// A reference to this window.
		/// </summary>
		public ManagerWindowBase This => this;

		/// <summary>
		/// A reference to the business model state.
		/// </summary>
		public PortfolioManager.BusinessModel.IBusinessModelState BusinessModelState => businessModelState;

		/// <summary>
		/// A reference to the user interface state.
		/// </summary>
		public TradeStateHolder UserInterfaceState => userInterfaceState;

		/// <summary>
		/// A reference to the currency state.
		/// </summary>
		public TradeViewModel CurrencyState => currencyState;

		/// <summary>
		/// Gets the collection of <see cref="PortfolioManager.DatabaseModel.AccountObject"></see>s.
		/// </summary>
		public PortfolioManager.Collection.BindingList.ReadOnlyCustomBindingList<PortfolioManager.DatabaseModel.AccountObject> ActiveAccountObjects =>
			Session.GetDividends().ActiveAccountObjects;

		/// <summary>
		/// Gets the collection of <see cref="PortfolioManager.DatabaseModel.CurrencyObject"></see>s.
		/// </summary>
		public PortfolioManager.Collection.BindingList.ReadOnlyCustomBindingList<PortfolioManager.DatabaseModel.CurrencyObject> CurrencyObjects =>
			Session.GetTags().GetCurrencyList()
			       .DatabaseModelObjectCollection;

		/// <summary>
		/// The selected <see cref="PortfolioManager.DatabaseModel.InstrumentFormulaObject"></see>.
		/// </summary>
		public PortfolioManager.DatabaseModel.InstrumentFormulaObject SelectedInstrumentFormulaObject {
			get => selectedInstrumentFormulaObject;
			set => SetProperty(ref selectedInstrumentFormulaObject, value, () => this.Get(() => SelectedInstrumentFormulaObject), new FormulaChangeLink<PortfolioManager.DatabaseModel.InstrumentFormulaObject>(SelectedInstrumentFormulaObject));
		}

		/// <summary>
		/// Gets the collection of <see cref="PortfolioManager.DatabaseModel.InstrumentFormulaObject"></see>s.
		/// </summary>
		public ResultList<PortfolioManager.DatabaseModel.InstrumentFormulaObject> InstrumentFormulaObjects => instrumentFormulaObjects ?? (instrumentFormulaObjects = EnumerableExtensions.ToBufferedList(InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false, PortfolioManager.DatabaseModel.InstrumentType.Share)));

		/// <summary>
		/// An array of the <see cref="PortfolioManager.BusinessModel.OutputField"></see>s and their
		/// <see cref="P:PortfolioManager.DatabaseModel.OutputFieldObject.OutputFieldFormula"></see>s.
		/// </summary>
		public PortfolioManager.BusinessModel.OutputFieldFormulasList OutputFieldFormulas {
			get => outputFieldFormulas;
			set => SetProperty(ref outputFieldFormulas, value, () => this.Get(() => OutputFieldFormulas), new FormulaOutputHolder<PortfolioManager.BusinessModel.OutputFieldFormulasList>(OutputFieldFormulas));
		}

		/// <summary>
		/// Gets the currently opened <see cref="PortfolioManager.DatabaseModel.CloseShareTradeObject"></see>.
		/// </summary>
		public PortfolioManager.DatabaseModel.CloseShareTradeObject CloseShareTradeObject => closeShareTradeObject;

		/// <summary>
		/// Gets the currently opened <see cref="PortfolioManager.DatabaseModel.CloseTradeBaseObject"></see>.
		/// </summary>
		public PortfolioManager.DatabaseModel.CloseTradeBaseObject CloseTradeBaseObject => CloseShareTradeObject;

		/// <summary>
		/// Gets the currently opened <see cref="PortfolioManager.DatabaseModel.OpenShareTradeObject"></see>.
		/// </summary>
		public PortfolioManager.DatabaseModel.OpenShareTradeObject OpenShareTradeObject => openShareTradeObject;

		/// <summary>
		/// Gets the currently opened <see cref="PortfolioManager.DatabaseModel.OpenTradeBaseObject"></see>.
		/// </summary>
		public PortfolioManager.DatabaseModel.OpenTradeBaseObject OpenTradeBaseObject => OpenShareTradeObject;

		/// <summary>
		/// Gets the currently opened <see cref="PortfolioManager.DatabaseModel.ITradeObject"></see>.
		/// </summary>
		public PortfolioManager.DatabaseModel.ITradeObject TradeObject => CloseShareTradeObject;

		/// <summary>
		/// Gets the currently opened <see cref="PortfolioManager.BusinessModel.UserSellQuantity.UserSellQuantitiesList"></see>.
		/// </summary>
		public PortfolioManager.BusinessModel.UserSellQuantity.UserSellQuantitiesList UserSellQuantitiesList => userSellQuantitiesList;

		/// <summary>
		/// Gets the currently opened <see cref="PortfolioManager.DatabaseModel.TradeExpenseObject"></see> collection.
		/// </summary>
		public IObjectCollection<PortfolioManager.DatabaseModel.TradeExpenseObject> TradeExpensesSession => tradeExpenseRepository.TradeExpensesSession;

		/// <summary>
		/// Gets the selected <see cref="PortfolioManager.DatabaseModel.TradeExpenseObject"></see>.
		/// </summary>
		public PortfolioManager.DatabaseModel.TradeExpenseObject SelectedTradeExpenseObject {
			get => selectedTradeExpenseObject;
			set => SetProperty(ref selectedTradeExpenseObject, value, () => this.Get(() => SelectedTradeExpenseObject), new TradeExpenseHolder<PortfolioManager.DatabaseModel.TradeExpenseObject>(SelectedTradeExpenseObject));
		}

		/// <summary>
		/// Gets a value indicating whether a <see cref="PortfolioManager.DatabaseModel.TradeExpenseObject" /> is selected.
		/// </summary>
		public bool IsTradeExpenseObjectSelected => !(SelectedTradeExpenseObject is null);

		/// <summary>
		/// Gets the currently opened <see cref="PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject"></see> collection.
		/// </summary>
		public IObjectCollection<PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject> TradingNotesSession => tradingNotesDataSource.TradingNotesSession;

		/// <summary>
		/// Gets the selected <see cref="PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject"></see>.
		/// </summary>
		public PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject SelectedTradingNoteObject {
			get => selectedTradingNoteObject;
			set => SetProperty(ref selectedTradingNoteObject, value, () => this.Get(() => SelectedTradingNoteObject), new SelectedTradingNoteHolder<PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject>(SelectedTradingNoteObject));
		}
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent() {
			if (contentLoaded) {
				return;
			}
			contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467651256), System.UriKind.Relative);

			System.Windows.Application.LoadComponent(this, resourceLocator);
		}
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		internal System.Delegate CreateEventHandlerDelegate(System.Type delegateType, string handler) {
			return System.Delegate.CreateDelegate(delegateType, (object)this, handler);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
			switch (connectionId) {
				case 1:
					sellQuantityEdit = ((DevExpress.Xpf.Editors.ButtonEdit)(target));
					sellQuantityEdit.DefaultButtonClick += new System.Windows.RoutedEventHandler(SellQuantityEdit_DefaultButtonClick);
					break;
				case 2:
					HelpButton = ((System.Windows.Controls.Button)(target));
					HelpButton.Click += new System.Windows.RoutedEventHandler(HelpButton_Click);
					break;
				case 3:
					RemoveExpenseButton = ((System.Windows.Controls.Button)(target));
					RemoveExpenseButton.Click += new System.Windows.RoutedEventHandler((object sender, System.Windows.RoutedEventArgs e) => {
						if (ValidationDialogs.ValidateObject((System.Windows.FrameworkElement)this, SelectedTradeExpenseObject)) {
							if (ValidationDialogs.ConfirmAction(this)) {
								tradeExpenseRepository.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
							}
						}
					});
					break;
				case 4:
					AddExpenseButton = ((System.Windows.Controls.Button)(target));
					AddExpenseButton.Click += new System.Windows.RoutedEventHandler((object sender, System.Windows.RoutedEventArgs e) => {
						PortfolioManager.DatabaseModel.TradeExpenseObject tradeExpense = tradeExpenseRepository.TradeExpensesSession.GetByKeys<PortfolioManager.DatabaseModel.TradeExpenseObject>(System.Array.Empty<object>());
					});
					break;
				case 5:
					AddTradingNoteButton = ((System.Windows.Controls.Button)(target));
					AddTradingNoteButton.Click += new System.Windows.RoutedEventHandler(AddTradingNoteButton_Click);
					break;
				case 6:
					EditTradingNoteButton = ((System.Windows.Controls.Button)(target));
					EditTradingNoteButton.Click += new System.Windows.RoutedEventHandler(EditTradingNoteButton_Click);
					break;
				case 7:
					RemoveTradingNoteButton = ((System.Windows.Controls.Button)(target));
					RemoveTradingNoteButton.Click += new System.Windows.RoutedEventHandler(RemoveTradingNoteButton_Click);
					break;
				case 8:
					CancelButton = ((System.Windows.Controls.Button)(target));
					CancelButton.Click += new System.Windows.RoutedEventHandler(CancelButton_Click);
					break;
				case 9:
					SaveButton = ((System.Windows.Controls.Button)(target));
					SaveButton.Click += new System.Windows.RoutedEventHandler(SaveButton_Click);
					break;
				default:
					contentLoaded = true;
					break;
			}
		}
	}
}
#pragma warning restore CS0105
#pragma warning restore CS1570
#pragma warning restore CS1572
#pragma warning restore CS1573
#pragma warning restore CS1574
#pragma warning restore CS1584
#pragma warning restore CS1587
#pragma warning restore CS8019
