namespace Views
{
  using PortfolioManager.BusinessModel;
  using PortfolioManager.Collection.BindingList;
  using PortfolioManager.DatabaseModel;
  using PortfolioManager.DatabaseModel.TradingNote;
  using PortfolioManager.UI.Window.Trade.Entry.Common;
  using PortfolioManager.Util;
  using PortfolioManager.Validation.Validator.DatabaseModel;
  using System;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Markup;
  
  [ViewName("NewOpenShareMarginTrade")]
  public sealed class OpenShareMarginTradeWindow : ManagerWindowBase, IOpenShareMarginTradeWindow, IOpenMarginTradeWindow, IOpenTradeWindow, ITradeWindow, INotifyPropertyChanged, IComponentConnector
  {
    private readonly IObjectCollection<OpenTradeBaseObject> tradeCollection;
    
    private readonly TradeExpenseRepository tradeExpenseRepository;
    
    private readonly TradingNotesDataSource tradingNotesDataSource;
    
    private readonly ModelChangeLogger<OpenTradeBaseObject> changeLogger;
    
    private readonly PropertyChangedLinker.PropertyChangedLinks propertyChangedLinks;
    
    private readonly IBusinessModelState businessModelState;
    
    private readonly TradeStateHolder userInterfaceState;
    
    private readonly TradeViewModel currencyState;
    
    private TickerCollection<StockTickerObject, TickerBaseObject> stockTickerController;
    
    private readonly OpenShareMarginTradeObject openShareMarginTradeObject;
    
    private OutputFieldFormulasList outputFieldFormulas;
    
    private MarketObject selectedMarketObject;
    
    private InstrumentFormulaObject selectedInstrumentFormulaObject;
    
    private ResultList<InstrumentFormulaObject> instrumentFormulaObjects;
    
    private TradeExpenseObject selectedTradeExpenseObject;
    
    private TradingNoteObject selectedTradingNoteObject;
    
    internal System.Windows.Controls.Button RecalculateExpensesButton;
    
    internal System.Windows.Controls.Button DeleteTradeExpenseButton;
    
    internal System.Windows.Controls.Button AddTradeExpenseButton;
    
    internal System.Windows.Controls.Button AddTradingNoteButton;
    
    internal System.Windows.Controls.Button EditTradingNoteButton;
    
    internal System.Windows.Controls.Button DeleteTradingNoteButton;
    
    internal System.Windows.Controls.Button CancelButton;
    
    internal System.Windows.Controls.Button SaveAndNewButton;
    
    internal System.Windows.Controls.Button SaveButton;

    private bool contentLoaded;

    public OpenShareMarginTradeWindow(UserSession userSession, IObjectCollection<OpenTradeBaseObject> trades) : 
      base(userSession, trades.GetSession())
    {
      businessModelState = new BusinessModelStateImpl(userSession, Session.GetSession());
      propertyChangedLinks = new PropertyChangedLinker.PropertyChangedLinks(new Action<string>(this.RaisePropertyChanged));
      tradeCollection = trades;
      openShareMarginTradeObject = trades.GetByKeys<OpenShareMarginTradeObject>();
      tradeExpenseRepository = new TradeExpenseRepository(Session.GetSession(), false, OpenShareMarginTradeObject);
      tradingNotesDataSource = new TradingNotesDataSource(Session.GetSession(), false, OpenShareMarginTradeObject);
      changeLogger = OpenTradeQueries.CreateOpenTradeWithRecords<OpenTradeBaseObject>(Session.UserObject, trades, OpenTradeBaseObject, tradeExpenseRepository.TradeExpensesSession, tradingNotesDataSource.TradingNotesSession);
      userInterfaceState = new TradeStateHolder();
      currencyState = new TradeViewModel();
      TradeWindowHelpers.ApplyTradeAccountAndCurrency(CurrencyState.TradeState, TradeObject);
      TradeWindowHelpers.LinkTradeWindowProperties(propertyChangedLinks, this);
      TradeWindowBindings.LinkOpenTradeProperties(propertyChangedLinks, this);
      EditorHelper.LinkEditorProperties(propertyChangedLinks, this);
      TradeWindowBindings.LinkTradeExpenseProperties(propertyChangedLinks, this);
      OpenMarginTradeLinker.LinkOpenMarginTrade(propertyChangedLinks, this);
      TradeWindowHelpers.ApplyShareMarginDefaultFormula(this);
      TradeWindowBindings.ApplyDefaultAccounts(this);
      EditorHelper.InitializeEditors(this);
      InitializeComponent();
    }

    public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
    {
      base.InitializePropertyDependencyTree(tree);
      PropertyChangeDependsOn<bool, TradeExpenseObject>(tree, () => IsTradeExpenseObjectSelected, () => SelectedTradeExpenseObject);
      PropertyChangeDependsOn<ReadOnlyCustomBindingList<TickerBaseObject>, TickerCollection<StockTickerObject, TickerBaseObject>>(tree, () => TickerBaseObjects, () => StockTickerAsTickerController);
    }

    private void OnCancelClick(object sender, RoutedEventArgs e)
    {
      if (DevExpress.Xpf.Core.DXMessageBox.Show(this, ResourceStrings.Lookup(-467651953), ResourceStrings.Lookup(-467651917), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
      {
        Close();
      }
    }

    private void OnSaveClick(object sender, RoutedEventArgs e)
    {
      if (SaveTrade())
      {
        Close();
      }
    }

    private bool SaveTrade()
    {
      OpenShareMarginTradeObjectValidator tradeValidator = new OpenShareMarginTradeObjectValidator(OpenShareMarginTradeObject);
      TradeExpenseObjectsValidator expensesValidator = new TradeExpenseObjectsValidator(TradeObject);
      Errors errors = Errors.Merge(new IReadOnlyErrors[] { tradeValidator.Errors, expensesValidator.Errors });
      if (!errors.HasErrors)
      {
        Session.GetSession().Refresh();
        return true;
      }
      ValidationDialogs.ShowErrors(this, errors);
      return false;
    }

    private void dje_qSSFJYNA4DSAS56M2LSC6Y9H4EEC754CPF84ZD5B5NCPRRKCCGNXA_ejd(DependencyObject sender, DevExpress.Xpf.Editors.ProcessNewValueEventArgs e)
    {
      EditorHelper.ProcessNewEditorValue(this, e);
    }

    private void OnRecalculateExpensesClick(object sender, RoutedEventArgs e)
    {
      TradeWindowBindings.RecalculateTradeExpenses(this);
    }

    private void OnAddTradingNoteClick(object sender, RoutedEventArgs e)
    {
      IObjectSet<TradingNoteObject> tradingNoteSession = tradingNotesDataSource.QueryTradingNotes();
      DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNoteSession), this);
    }

    private void OnEditTradingNoteClick(object sender, RoutedEventArgs e)
    {
      if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
      {
        IModelSource<TradingNoteObject, TradingNoteObject> tradingNoteSelection = tradingNotesDataSource.BuildTradingNoteSelection(SelectedTradingNoteObject);
        DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, tradingNoteSelection), this);
      }
    }

    private void OnDeleteTradingNoteClick(object sender, RoutedEventArgs e)
    {
      if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
      {
        if (ValidationDialogs.ConfirmAction(this))
        {
          tradingNotesDataSource.TradingNotesSession.Remove(SelectedTradingNoteObject);
        }
      }
    }

    public ManagerWindowBase This {
      get {
        return this;
      }
    }

    public IBusinessModelState BusinessModelState {
      get {
        return this.businessModelState;
      }
    }

    public TradeStateHolder UserInterfaceState {
      get {
        return this.userInterfaceState;
      }
    }

    public TradeViewModel CurrencyState {
      get {
        return this.currencyState;
      }
    }

    public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects {
      get {
        return Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;
      }
    }

    public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects {
      get {
        return Session.GetDividends().ActiveAccountObjects;
      }
    }

    public ReadOnlyCustomBindingList<MarketObject> MarketObjects {
      get {
        return Session.GetMarketCatalog().OrdinaryMarketObjects;
      }
    }

    public TickerCollection<StockTickerObject, TickerBaseObject> StockTickerAsTickerController {
      get {
        if (stockTickerController == null)
        {
          return Session.GetStockTickerController();
        }
        return stockTickerController;
      }

      set {
        SetProperty(ref stockTickerController, value, () => StockTickerAsTickerController);
      }
    }

    public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects {
      get {
        return StockTickerAsTickerController.GetTickers().DatabaseModelObjectCollection;
      }
    }

    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects {
      get {
        return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;
      }
    }

    public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects {
      get {
        return Session.GetTaxLots().ActiveTradeGroupObjects;
      }
    }

    public OpenShareMarginTradeObject OpenShareMarginTradeObject {
      get {
        return openShareMarginTradeObject;
      }
    }

    public OpenMarginTradeBaseObject OpenMarginTradeBaseObject {
      get {
        return this.OpenShareMarginTradeObject;
      }
    }

    public OpenTradeBaseObject OpenTradeBaseObject {
      get {
        return this.OpenShareMarginTradeObject;
      }
    }

    public ITradeObject TradeObject {
      get {
        return this.OpenShareMarginTradeObject;
      }
    }

    public OutputFieldFormulasList OutputFieldFormulas {
      get {
        return this.outputFieldFormulas;
      }

      set {
        this.SetProperty(ref this.outputFieldFormulas, value, () => this.OutputFieldFormulas);
      }
    }

    public MarketObject SelectedMarketObject {
      get {
        return this.selectedMarketObject;
      }

      set {
        this.SetProperty(ref this.selectedMarketObject, value, () => this.SelectedMarketObject);
      }
    }

    public InstrumentFormulaObject SelectedInstrumentFormulaObject {
      get {
        return this.selectedInstrumentFormulaObject;
      }

      set {
        this.SetProperty(ref this.selectedInstrumentFormulaObject, value, () => this.SelectedInstrumentFormulaObject);
      }
    }

    public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects {
      get {
        if (instrumentFormulaObjects == null)
        {
          instrumentFormulaObjects = EnumerableExtensions.ToBufferedList<InstrumentFormulaObject>(InstrumentFormulaStore.FindByInstrumentType(Session.GetSession().CreateUnitOfWork(), false, InstrumentType.ShareMargin));
        }
        return instrumentFormulaObjects;
      }
    }

    public IObjectCollection<TradeExpenseObject> TradeExpensesSession {
      get {
        return this.tradeExpenseRepository.TradeExpensesSession;
      }
    }

    public TradeExpenseObject SelectedTradeExpenseObject {
      get {
        return this.selectedTradeExpenseObject;
      }

      set {
        this.SetProperty(ref this.selectedTradeExpenseObject, value, () => this.SelectedTradeExpenseObject);
      }
    }

    public bool IsTradeExpenseObjectSelected {
      get {
        return SelectedTradeExpenseObject != null;
      }
    }

    public IObjectCollection<TradingNoteObject> TradingNotesSession {
      get {
        return this.tradingNotesDataSource.TradingNotesSession;
      }
    }

    public TradingNoteObject SelectedTradingNoteObject {
      get {
        return this.selectedTradingNoteObject;
      }

      set {
        this.SetProperty(ref this.selectedTradingNoteObject, value, () => this.SelectedTradingNoteObject);
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public void InitializeComponent()
    {
      if (contentLoaded)
      {
        return;
      }

      contentLoaded = true;
      System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467650754), System.UriKind.Relative);
      System.Windows.Application.LoadComponent(this, resourceLocator);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal Delegate CreateEventDelegate(System.Type delegateType, string handler)
    {
      return Delegate.CreateDelegate(delegateType, this, handler);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
    {
      switch (connectionId)
      {
        case 1:
          this.RecalculateExpensesButton = (System.Windows.Controls.Button)target;
          this.RecalculateExpensesButton.Click += new System.Windows.RoutedEventHandler(this.OnRecalculateExpensesClick);
          return;
        case 2:
          this.DeleteTradeExpenseButton = (System.Windows.Controls.Button)target;
          this.DeleteTradeExpenseButton.Click += new System.Windows.RoutedEventHandler((sender, e) => 
          {
            if (ValidationDialogs.ValidateObject(this, SelectedTradeExpenseObject))
            {
              if (ValidationDialogs.ConfirmAction(this))
              {
                tradeExpenseRepository.TradeExpensesSession.Remove(SelectedTradeExpenseObject);
              }
            }
          });
          return;
        case 3:
          this.AddTradeExpenseButton = (System.Windows.Controls.Button)target;
          this.AddTradeExpenseButton.Click += new System.Windows.RoutedEventHandler((sender, e) => 
          {
            tradeExpenseRepository.TradeExpensesSession.GetByKeys<TradeExpenseObject>();
          });
          return;
        case 4:
          this.AddTradingNoteButton = (System.Windows.Controls.Button)target;
          this.AddTradingNoteButton.Click += new System.Windows.RoutedEventHandler(this.OnAddTradingNoteClick);
          return;
        case 5:
          this.EditTradingNoteButton = (System.Windows.Controls.Button)target;
          this.EditTradingNoteButton.Click += new System.Windows.RoutedEventHandler(this.OnEditTradingNoteClick);
          return;
        case 6:
          this.DeleteTradingNoteButton = (System.Windows.Controls.Button)target;
          this.DeleteTradingNoteButton.Click += new System.Windows.RoutedEventHandler(this.OnDeleteTradingNoteClick);
          return;
        case 7:
          this.CancelButton = (System.Windows.Controls.Button)target;
          this.CancelButton.Click += new System.Windows.RoutedEventHandler(this.OnCancelClick);
          return;
        case 8:
          this.SaveAndNewButton = (System.Windows.Controls.Button)target;
          this.SaveAndNewButton.Click += new System.Windows.RoutedEventHandler((sender, e) => 
          {
            if (SaveTrade())
            {
              DialogLauncher.ShowDialogSafely(() => new OpenShareMarginTradeWindow(PortfolioManagerState, tradeCollection), Owner);
              Close();
            }
          });
          return;
        case 9:
          this.SaveButton = (System.Windows.Controls.Button)target;
          this.SaveButton.Click += new System.Windows.RoutedEventHandler(this.OnSaveClick);
          return;
        default:
          this.contentLoaded = true;
          return;
      }
    }
  }
}
