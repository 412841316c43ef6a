/*
 * Shows closed trades in a grid panel with ribbon and row-menu commands for editing, deleting,
 * recalculating and opening formula editors. The constructor adds a closed-status criterion to the
 * filter settings it is given, creates the view and filter models, and builds every command
 * listener before the menus and message subscriptions that use them. Each load snapshots the
 * filter state. It then builds a filter list, reads the trades, and indexes their buy and sell
 * expenses by the currency-pair ticker whose rate they need. A ReloadTicker message uses that
 * index to update conversion rates in place; every other subscribed message reloads the whole
 * grid.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Formula.Parameter;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Trade;
using PortfolioManager.UI.Window.SelectTradeFilter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class ClosedTradesPanelController : GridViewPanelBase<TradeBase, TradeExpenseIndex> {
  //
  // Members
  //

  private readonly PortfolioFilter _openTradesFilter;
  /// <summary>
  /// Holds ShowAll and DateTimeRange; ShowAll changes re-run UpdateMenuItemEnableStates, and the
  /// ribbon's date range items are bound to DateTimeRange.
  /// </summary>
  private readonly ClosedTradesGridViewPanelModel _closedTradesGridViewModel;
  /// <summary>
  /// Set in OnLoadingStarted and read by CreateLoadTask in place of _closedTradesGridViewModel.
  /// </summary>
  private ClosedTradesFilter _closedTradesFilterWorkingCopy;
  /// <summary>
  /// The model that SelectTradeFilterWindow edits directly; CreateLoadTask reads only its working
  /// copy, so edits take effect at the next load.
  /// </summary>
  private readonly TradesFilterModel _tradesFilterModel;
  private TradeFilterSnapshot _tradesFilterModelWorkingCopy;
  /// <summary>
  /// Expense index from the last completed load. It is null from the start of a load until it
  /// completes, so a ReloadTicker message that arrives in between changes nothing.
  /// </summary>
  private TradeExpenseIndex _currencyConverter;

  /// <summary>
  /// One handler shared by all eight reload subscriptions; it tells ReloadTicker apart from the
  /// rest by the message type.
  /// </summary>
  private WeakEventListener<MessageEventArgs>     _reloadPortfolioItemCommandHandler;
  /// <summary>
  /// Each row command listener is built once and passed to both its ribbon bar item and its row
  /// menu button, so both controls run the same handler.
  /// </summary>
  private WeakEventListener<ItemClickEventArgs>   _deleteOpenTradeListener;
  private WeakEventListener<ItemClickEventArgs>   _showOpenTradeListener;
  private WeakEventListener<ItemClickEventArgs>   _deleteCloseTradeListener;
  private WeakEventListener<ItemClickEventArgs>   _showCloseTradeListener;
  private WeakEventListener<ItemClickEventArgs>   _recalculateTradeListener;
  private WeakEventListener<ItemClickEventArgs>   _editTradeListener;
  private WeakEventListener<ItemClickEventArgs>   _instrumentFormulaListener;
  private WeakEventListener<ItemClickEventArgs>   _positionFormulaListener;
  private WeakEventListener<ItemClickEventArgs>   _tradeFormulaListener;
  private WeakEventListener<ItemClickEventArgs>   _reloadListener;
  private WeakEventListener<ItemClickEventArgs>   _selectTradeFilterListener;

  //
  // Constructors
  //

  public ClosedTradesPanelController(DocumentPanelManager panelManager, UserSession session, IFilterSource filterSource) : base(panelManager, session, ResourceStrings.Lookup(-467574840)) {
    // The closed-status criterion is added on top of the source's settings, and CreateLoadTask
    // copies these items into every load's filter list.
    _openTradesFilter = filterSource.GetSettings();
    _openTradesFilter.AddItem(TradeFilterCriteria.ForTradeStatus(TradeFilterModeType.Closed));

    // Both models must exist before SetupRibbonMenu reads DateTimeRange and before the trade
    // filter dialog is given _tradesFilterModel.
    _closedTradesGridViewModel = new ClosedTradesGridViewPanelModel();
    _tradesFilterModel = new TradesFilterModel();

    // Must run first: it assigns the listener fields that the menu, ribbon and subscription setup
    // pass on, and they would pass null if it ran later.
    SetupTradeFiltersAndTradeMessageHandlers();
    SetupDataBindings();
    SetupMenuCommandMessageHandlers();
    SetupRibbonMenu();
    SetupGridEventHandlers();
    // Runs after SetupRibbonMenu because it indexes bar items by key, and those items must already
    // exist.
    UpdateMenuItemEnableStates();

    CreateJob().ViewContent = TradeWindowHelper.SelectedElement(GetGrid());
    // Subscribed last, once _reloadPortfolioItemCommandHandler has been assigned.
    SetupSynchronizationOfPortfolioItemsWithDatabase();
  }

  #region Event handling
  /// <summary>
  /// Ties model and grid property changes to the menu state: ShowAll toggles the filter bar items,
  /// and the selected row toggles the row commands.
  /// </summary>
  private void SetupGridEventHandlers() {
    GetPropertyChangedLinks().SubscribeLazy(_closedTradesGridViewModel, m => m.ShowAll, UpdateMenuItemEnableStates);
    GetPropertyChangedLinks().SubscribeLazy(GetGrid(), g => g.SelectedItem, SetGridRowsMenuItemEnabled);
  }
  #endregion

  #region Synchronization
  /// <summary>
  /// Subscribes one handler for the session to eight reload message types; only ReloadTicker avoids
  /// a full Refresh.
  /// </summary>
  private void SetupSynchronizationOfPortfolioItemsWithDatabase() {
    var messageManager = MessageManager.GetInstance();
    messageManager.Subscribe(Views.MessageType.ReloadClosedTrades, GetSession(), _reloadPortfolioItemCommandHandler, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadOpenTrades, GetSession(), _reloadPortfolioItemCommandHandler, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeExpenses, GetSession(), _reloadPortfolioItemCommandHandler, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), _reloadPortfolioItemCommandHandler, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTickers, GetSession(), _reloadPortfolioItemCommandHandler, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTicker, GetSession(), _reloadPortfolioItemCommandHandler, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadBrokerageFormulas, GetSession(), _reloadPortfolioItemCommandHandler, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadAccounts, GetSession(), _reloadPortfolioItemCommandHandler, true);
  }
  #endregion

  #region Setup
  private void SetupTradeFiltersAndTradeMessageHandlers() {
    // A ReloadTicker message only updates conversion rates of expenses tied to that ticker; every
    // other message reloads all trades through Refresh.
    _reloadPortfolioItemCommandHandler = new WeakEventListener<MessageEventArgs>((sender, e) => {
      if (e.Message == Views.MessageType.ReloadTicker) {
        UpdateIncomeAndCostBasisAmounts(e);
        return;
      }
      Refresh();
    });

    _deleteOpenTradeListener = new WeakEventListener<ItemClickEventArgs>(OnDeleteOpenTradeClick);

    // Always opens the open-side record of the selected trade, whether or not it has been sold.
    _showOpenTradeListener = new WeakEventListener<ItemClickEventArgs>((sender, e) => {
      // The command proceeds only when ValidateNotNull accepts the grid's selected item.
      if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
        var trade = GetGrid().SelectedItem;
        TradeWindowHelper.EditOpenPortfolioEntry(GetHost().GetOwnerWindow(), GetUserSession(), trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
      }
    });

    _deleteCloseTradeListener = new WeakEventListener<ItemClickEventArgs>(OnDeleteCloseTradeClick);
    _showCloseTradeListener   = new WeakEventListener<ItemClickEventArgs>(OnShowCloseTradeClick);
    _recalculateTradeListener = new WeakEventListener<ItemClickEventArgs>(OnRecalculateTradeClick);
    _editTradeListener        = new WeakEventListener<ItemClickEventArgs>(OnEditTradeClick);

    // Writes the selected trade's fields into a dictionary, picks a catalog entry by instrument
    // type, and opens the formula editor with those values.
    _instrumentFormulaListener = new WeakEventListener<ItemClickEventArgs>((sender, e) => {
      if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
        var values = new Dictionary<string, object>();
        // The dictionary is wrapped in a one-element sequence, so the writer fills this same
        // dictionary instance, which is then handed to the formula editor.
        TradeDictionaryWriter.WriteTrade(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(values));

        DomainEntryBase domainEntry;
        // Each of the four instrument types maps to its own catalog entry. Any other value throws
        // InvalidEnumException, so a new instrument type needs a case here, in the trade formula
        // listener and in OnPositionFormulaClick.
        switch (GetGrid().SelectedItem.InstrumentType) {
          case InstrumentType.Forex:
            domainEntry = DomainCatalog.Current().GetCommissionChildEntry();
            break;
          case InstrumentType.Futures:
            domainEntry = DomainCatalog.Current().GetQuantityChildEntry();
            break;
          case InstrumentType.Share:
            domainEntry = DomainCatalog.Current().GetInstrumentEntry();
            break;
          case InstrumentType.ShareMargin:
            domainEntry = DomainCatalog.Current().GetPriceChildEntry();
            break;
          default:
            throw new InvalidEnumException(GetGrid().SelectedItem.InstrumentType, ResourceStrings.Lookup(-467578686));
        }

        ActionLauncher.OpenFormulaEditor(GetUserSession(), domainEntry, values, GetHost().GetOwnerWindow());
      }
    });

    _positionFormulaListener = new WeakEventListener<ItemClickEventArgs>(OnPositionFormulaClick);

    // Same flow as the instrument formula listener, but the fields come from
    // TradeRowWriter.AppendTradeFieldsByType and the entries are the trade-level ones.
    _tradeFormulaListener = new WeakEventListener<ItemClickEventArgs>((sender, e) => {
      if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
        var values = new Dictionary<string, object>();
        TradeRowWriter.AppendTradeFieldsByType(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(values));

        DomainEntryBase domainEntry;
        switch (GetGrid().SelectedItem.InstrumentType) {
          case InstrumentType.Forex:
            domainEntry = DomainCatalog.Current().GetTradeCommissionEntry();
            break;
          case InstrumentType.Futures:
            domainEntry = DomainCatalog.Current().GetTradeQuantityEntry();
            break;
          case InstrumentType.Share:
            domainEntry = DomainCatalog.Current().GetTradeEntry();
            break;
          case InstrumentType.ShareMargin:
            domainEntry = DomainCatalog.Current().GetTradePriceEntry();
            break;
          default:
            throw new InvalidEnumException(GetGrid().SelectedItem.InstrumentType, ResourceStrings.Lookup(-467578711));
        }

        ActionLauncher.OpenFormulaEditor(GetUserSession(), domainEntry, values, GetHost().GetOwnerWindow());
      }
    });

    // Reloads the grid on demand with the current filters.
    _reloadListener = new WeakEventListener<ItemClickEventArgs>((sender, e) => {
      Refresh();
    });

    _selectTradeFilterListener = new WeakEventListener<ItemClickEventArgs>(OnSelectTradeFilterClick);
  }

  /// <summary>
  /// The row commands that the selection toggles on the bar, the date range and trade filter
  /// items that ShowAll turns off, and the reload button.
  /// </summary>
  private void SetupRibbonMenu() {
    // The panel bar is added first so the items below have a bar to go into.
    AddPanelBar();
    // The first argument is the key that SetGridRowsMenuItemEnabled uses to look up this item in
    // BarItems; for example, the -467574804 key here also indexes the matching row button.
    AddRowActionBarItem(ResourceStrings.Lookup(-467574804), ResourceStrings.Lookup(-467574795), ResourceStrings.Lookup(-467569130), _deleteOpenTradeListener);
    AddRowActionBarItem(ResourceStrings.Lookup(-467574883), ResourceStrings.Lookup(-467574853), ResourceStrings.Lookup(-467569130), _deleteCloseTradeListener);
    AddRowActionBarItem(ResourceStrings.Lookup(-467574976), ResourceStrings.Lookup(-467574932), ResourceStrings.Lookup(-467575029), _recalculateTradeListener);
    AddRowActionBarItem(ResourceStrings.Lookup(-467574995), ResourceStrings.Lookup(-467575614), ResourceStrings.Lookup(-467575581), _editTradeListener);
    AddRowActionBarItem(ResourceStrings.Lookup(-467575653), ResourceStrings.Lookup(-467575646), ResourceStrings.Lookup(-467576180), _showOpenTradeListener);
    AddRowActionBarItem(ResourceStrings.Lookup(-467575628), ResourceStrings.Lookup(-467575716), ResourceStrings.Lookup(-467575705), _showCloseTradeListener);
    // Bound to the view model's range, which the next load snapshots through MakeWorkingCopy.
    AddDateRangeBarItems(_closedTradesGridViewModel.DateTimeRange);
    AddTradeFilterBarItem(_selectTradeFilterListener);
    AddRefreshBarItem(_reloadListener);
  }

  private void SetupMenuCommandMessageHandlers() {
    // Every row button starts disabled and is enabled only by SetGridRowsMenuItemEnabled once a
    // row is selected.
    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574804),
                                   ResourceStrings.Lookup(-467574795),
                                   ResourceStrings.Lookup(-467569130),
                                   _deleteOpenTradeListener,
                                   b => b.IsEnabled = false);

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574883),
                                   ResourceStrings.Lookup(-467574853),
                                   ResourceStrings.Lookup(-467569130),
                                   _deleteCloseTradeListener,
                                   b => b.IsEnabled = false);

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574976),
                                   ResourceStrings.Lookup(-467574932),
                                   ResourceStrings.Lookup(-467575029),
                                   _recalculateTradeListener,
                                   b => b.IsEnabled = false);

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574995),
                                   ResourceStrings.Lookup(-467575614),
                                   ResourceStrings.Lookup(-467575581),
                                   _editTradeListener,
                                   b => b.IsEnabled = false);

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467575653),
                                   ResourceStrings.Lookup(-467575646),
                                   ResourceStrings.Lookup(-467576180),
                                   _showOpenTradeListener,
                                   b => b.IsEnabled = false);

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467575628),
                                   ResourceStrings.Lookup(-467575716),
                                   ResourceStrings.Lookup(-467575705),
                                   _showCloseTradeListener,
                                   b => b.IsEnabled = false);

    // Formulas
    GetGrid().AddSubMenu(ResourceStrings.Lookup(-467575783), ResourceStrings.Lookup(-467575772), ResourceStrings.Lookup(-467573778));

    // The formula buttons go into the submenu keyed by -467575783. Their second argument is the
    // key under which SetGridRowsMenuItemEnabled finds them in RowCellMenuButtons.
    GetGrid().AddSubMenuButton(ResourceStrings.Lookup(-467575783),
                               ResourceStrings.Lookup(-467575330),
                               ResourceStrings.Lookup(-467575415),
                               ResourceStrings.Lookup(-467573778),
                               _instrumentFormulaListener,
                               b => b.IsEnabled = false);

    GetGrid().AddSubMenuButton(ResourceStrings.Lookup(-467575783),
                               ResourceStrings.Lookup(-467575392),
                               ResourceStrings.Lookup(-467575470),
                               ResourceStrings.Lookup(-467573778),
                               _positionFormulaListener,
                               b => b.IsEnabled = false);

    GetGrid().AddSubMenuButton(ResourceStrings.Lookup(-467575783),
                               ResourceStrings.Lookup(-467575436),
                               ResourceStrings.Lookup(-467575509),
                               ResourceStrings.Lookup(-467573778),
                               _tradeFormulaListener,
                               b => b.IsEnabled = false);
  }
  #endregion

  #region Setup Bindings
  private void SetupDataBindings() {
    // The ticker column is fixed, so it stays in place while the other columns scroll.
    GetGrid().AddTickerColumn(t => t.Ticker,                       /* bound property */
                              ResourceStrings.Lookup(-467433451),  /* description */
                              c => c.SetFixed(true)                /* misc settings */);

    GetGrid().AddConverterColumn(t => t.BuyDateTime, ResourceStrings.Lookup(-467578152), null);

    GetGrid().AddEnumColumn(t => t.InstrumentType, ResourceStrings.Lookup(-467532443), null);

    // The quantity display format comes from the user's general settings, called with argument 0.
    GetGrid().AddTypeColumn(t => t.Quantity,
                            ResourceStrings.Lookup(-467415430),
                            AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(0),
                            null);

    GetGrid().AddMoneyColumn(t => t.BuyPrice, ResourceStrings.Lookup(-467578142), false, null);

    GetGrid().AddMoneyColumn(t => t.CostBasisPrice, ResourceStrings.Lookup(-467578126), false, null);

    GetGrid().AddMoneyColumn(t => t.BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, ResourceStrings.Lookup(-467578235), false, null);

    GetGrid().AddMoneyColumn(t => t.InitialMarginWithCosts, ResourceStrings.Lookup(-467578200), false, null);

    GetGrid().AddMoneyColumn(t => t.SelectedSellPrice, ResourceStrings.Lookup(-467578294), false, null);

    GetGrid().AddMoneyColumn(t => t.SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, ResourceStrings.Lookup(-467578277), false, null);

    GetGrid().AddMoneyColumn(t => t.ProfitLoss, ResourceStrings.Lookup(-467578257), false, null);

    GetGrid().AddObjectColumn(t => t.PercentProfitLoss, ResourceStrings.Lookup(-467578243), false, null);

    GetGrid().AddMoneyColumn(t => t.TotalExpenses, ResourceStrings.Lookup(-467578367), false, null);

    // Columns configured with SetShowEditor(false) turn off the cell editor for that column.
    GetGrid().AddMarketColumn(t => t.Ticker.Market, ResourceStrings.Lookup(-467429710), c => c.SetShowEditor(false));

    GetGrid().AddConverterColumn(t => t.SelectedSellDateTime, ResourceStrings.Lookup(-467578326), c => c.SetShowEditor(false));

    GetGrid().AddMoneyColumn(t => t.InitialMargin, ResourceStrings.Lookup(-467578307), false, c => c.SetShowEditor(false));

    GetGrid().AddMoneyColumn(t => t.BuyNetAmount, ResourceStrings.Lookup(-467577914), false, c => c.SetShowEditor(false));

    GetGrid().AddMoneyColumn(t => t.ProfitLossWithIncome, ResourceStrings.Lookup(-467577877), false, null);

    GetGrid().AddObjectColumn(t => t.PercentProfitLossWithIncome, ResourceStrings.Lookup(-467577865), false, null);

    GetGrid().AddMoneyColumn(t => t.SellNetAmount, ResourceStrings.Lookup(-467577967), false, c => c.SetShowEditor(false));

    GetGrid().AddMoneyColumn(t => t.InitialMarketExposure, ResourceStrings.Lookup(-467577925), false, c => c.SetShowEditor(false));

    GetGrid().AddMoneyColumn(t => t.FinalMarketExposure, ResourceStrings.Lookup(-467578043), false, c => c.SetShowEditor(false));

    GetGrid().AddMoneyColumn(t => t.OriginalRisk, ResourceStrings.Lookup(-467578015), false, c => c.SetShowEditor(false));

    GetGrid().AddCheckColumn(t => t.RiskToRewardRatio, ResourceStrings.Lookup(-467577995), false, c => c.SetShowEditor(false));

    GetGrid().AddLinkColumn(t => t.DaysHeld, ResourceStrings.Lookup(-467578096), false, c => c.SetShowEditor(false));

    GetGrid().AddMoneyColumn(t => t.TotalNetIncomeAmount, ResourceStrings.Lookup(-467578080), false, c => c.SetShowEditor(false));
  }
  #endregion

  #region Load trades & trade related data
  /// <summary>
  /// Snapshots of the filter settings are taken before the load starts, so CreateLoadTask reads
  /// stable values while the user may still edit the originals.
  /// </summary>
  protected override void OnLoadingStarted() {
    // The base class handles its own start-of-load work before the snapshots are taken.
    base.OnLoadingStarted();

    _closedTradesFilterWorkingCopy = _closedTradesGridViewModel.MakeWorkingCopy();
    _tradesFilterModelWorkingCopy = _tradesFilterModel.MakeWorkingCopy();
    // Dropping the old index means a ReloadTicker message during the load cannot update expenses
    // of the trade list being replaced.
    _currencyConverter = null;
  }

  /// <summary>
  /// Builds the filter list from the snapshots, loads the filtered trades, and pairs them with an
  /// index of expenses whose conversion rates can be refreshed. It always returns a value, never an
  /// empty Optional.
  /// </summary>
  protected override Optional<ListValuePair<TradeBase, TradeExpenseIndex>> CreateLoadTask() {
    var businessModelState = new BusinessModelStateImpl(GetUserSession());
    // Starts from the filter source's items, which include the closed-status criterion, whether or
    // not ShowAll is set.
    businessModelState.TradeFilterList.AddItems(_openTradesFilter.GetItems());

    // With ShowAll set, only the base criteria apply; the date range and the user's trade filters
    // are both skipped.
    if (!_closedTradesFilterWorkingCopy.GetShowAll()) {
      // An invalid range is logged as an error and left out. The user's trade filters are still
      // applied, so the load goes ahead without a date limit.
      if (_closedTradesFilterWorkingCopy.GetDateTimeRange().IsValid(false))
        businessModelState.TradeFilterList.AddItem(TradeFilterCriteria.ForDataRange(_closedTradesFilterWorkingCopy.GetDateTimeRange()));
      else
        LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571948));

      _tradesFilterModelWorkingCopy.ApplyFilters(businessModelState.TradeFilterList);
    }

    // The list is created from the filled-in state, with the user's currency object passed in next
    // to it.
    var tradesListFilteredAndSorted = new TradesList(businessModelState, businessModelState.Session.UserObject.CurrencyObject);

    // income & cost bases
    var tickerAccountCurrencyConversionRateToUpdate = new PropertyDependencyTree<TickerKey, ITradeExpense>();
    // Every buy and sell expense of every loaded trade is checked for a conversion rate that a
    // later ticker message can update.
    foreach (var trade in tradesListFilteredAndSorted.BusinessModels) {
      foreach (var te in trade.BuyTradeExpenses.BusinessModels.Concat<ITradeExpense>(trade.SellTradeExpenses.BusinessModels)) {
        bool done = false;
        // The account-currency rate is checked first. If its pair is found, done is set and the
        // trade-currency check is skipped, so each expense is indexed at most once.
        if (te.ToAccountCurrencyCurrencyConversionRate.IsConversionNeeded &&
            te.ToAccountCurrencyCurrencyConversionRate.CanUpdateConversionRate) {
          var fromCurrency = te.ToAccountCurrencyCurrencyConversionRate.BaseCurrency;
          var toCurrency = te.ToAccountCurrencyCurrencyConversionRate.QuoteCurrency;

          // When no exchange rate exists for the pair, done stays false and the trade-currency
          // rate is checked next.
          if (businessModelState.CurrencyConverter.TryGetExchangeRate(fromCurrency, toCurrency, out var converter)) {
            // The key is the currency-pair ticker's key. A later ReloadTicker message for that
            // pair then finds this expense in UpdateIncomeAndCostBasisAmounts.
            tickerAccountCurrencyConversionRateToUpdate.Add(converter.CurrencyPairTicker.TickerKey,
                                                            te);
            done = true;
          }
        }

        // For example, an expense that needs only a trade-currency conversion fails the first
        // test, reaches this branch, and is indexed under that pair's ticker.
        if (!done && te.ToTradeCurrencyCurrencyConversionRate.IsConversionNeeded &&
                     te.ToTradeCurrencyCurrencyConversionRate.CanUpdateConversionRate) {
          var fromCurrency = te.ToTradeCurrencyCurrencyConversionRate.BaseCurrency;
          var toCurrency = te.ToTradeCurrencyCurrencyConversionRate.QuoteCurrency;

          if (businessModelState.CurrencyConverter.TryGetExchangeRate(fromCurrency, toCurrency, out var converter))
            tickerAccountCurrencyConversionRateToUpdate.Add(converter.CurrencyPairTicker.TickerKey,
                                                            te);
        }
      }
    }

    // Wraps the ticker-to-expenses tree so OnLoadingCompleted can keep it in _currencyConverter.
    var saveBCs = new TradeExpenseIndex(tickerAccountCurrencyConversionRateToUpdate);
    // The list is bound to the host's dispatcher before it is handed back with the index.
    tradesListFilteredAndSorted.BindDispatcher(GetHost().GetDispatcher());
    return (Optional<ListValuePair<TradeBase, TradeExpenseIndex>>)new ListValuePair<TradeBase, TradeExpenseIndex>(tradesListFilteredAndSorted.BusinessModels, saveBCs);
  }

  protected override void OnLoadingCompleted(Optional<ListValuePair<TradeBase, TradeExpenseIndex>> obj) {
    base.OnLoadingCompleted(obj);

    // Without a value, _currencyConverter stays null from OnLoadingStarted, and ticker messages
    // are ignored.
    if (!obj.HasValue())
      return;

    // The pair's value half is the expense index built in CreateLoadTask.
    _currencyConverter = obj.Value.GetValue();
  }

  /// <summary>
  /// Finds the expenses indexed under the message's ticker key and recomputes their rates as of
  /// each expense's transaction time; nothing is reloaded.
  /// </summary>
  private void UpdateIncomeAndCostBasisAmounts(MessageEventArgs msg) {
    // Reading the field once means the null check and the lookup use the same index, even if a new
    // load clears the field.
    var currencyConverter = _currencyConverter;
    if (currencyConverter != null) {
      var tickerKey = TickerKey.FromMessageData(msg.Data);
      if (currencyConverter.GetTradeExpenses().TryGetValue(tickerKey, out var tradeExpenses)) {
        foreach (var te in tradeExpenses) {
          // Both rates are updated when they can be, even though the expense was indexed under
          // only one pair's ticker.
          if (te.ToTradeCurrencyCurrencyConversionRate.CanUpdateConversionRate)
            te.ToTradeCurrencyCurrencyConversionRate.UpdateConversionRate(te.TransactionDateTime);

          if (te.ToAccountCurrencyCurrencyConversionRate.CanUpdateConversionRate)
            te.ToAccountCurrencyCurrencyConversionRate.UpdateConversionRate(te.TransactionDateTime);
        }
      }
    }
  }
  #endregion

  #region Menu and Menu State Maintenance
  /// <summary>
  /// While ShowAll is set, CreateLoadTask ignores the date range and trade filters, so their three
  /// bar items are disabled to match.
  /// </summary>
  private void UpdateMenuItemEnableStates() {
    var barItems = CreateJob().BarItems;

    barItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !_closedTradesGridViewModel.ShowAll;
    barItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !_closedTradesGridViewModel.ShowAll;
    barItems[ResourceStrings.Lookup(-467572281)].IsEnabled = !_closedTradesGridViewModel.ShowAll;
  }

  /// <summary>
  /// Enables or disables every row command for both the ribbon and the row menu, depending on
  /// whether a row is selected.
  /// </summary>
  private void SetGridRowsMenuItemEnabled() {
    var barItems = CreateJob().BarItems;
    var rowButtons = GetGrid().RowCellMenuButtons;

    if (GetGrid().SelectedItem != null) {
      barItems[ResourceStrings.Lookup(-467574804)].IsEnabled = true;
      rowButtons[ResourceStrings.Lookup(-467574804)].IsEnabled = true;

      barItems[ResourceStrings.Lookup(-467574883)].IsEnabled = true;
      rowButtons[ResourceStrings.Lookup(-467574883)].IsEnabled = true;

      // Recalculate is enabled only for an adjusted trade; a selected trade with HasBeenAdjusted
      // false leaves both of its controls disabled.
      barItems[ResourceStrings.Lookup(-467574976)].IsEnabled = GetGrid().SelectedItem.HasBeenAdjusted;
      rowButtons[ResourceStrings.Lookup(-467574976)].IsEnabled = GetGrid().SelectedItem.HasBeenAdjusted;

      barItems[ResourceStrings.Lookup(-467574995)].IsEnabled = true;
      rowButtons[ResourceStrings.Lookup(-467574995)].IsEnabled = true;

      barItems[ResourceStrings.Lookup(-467575653)].IsEnabled = true;
      rowButtons[ResourceStrings.Lookup(-467575653)].IsEnabled = true;

      barItems[ResourceStrings.Lookup(-467575628)].IsEnabled = true;
      rowButtons[ResourceStrings.Lookup(-467575628)].IsEnabled = true;

      // The formula buttons exist only in the row menu, so there are no bar items to set for them.
      rowButtons[ResourceStrings.Lookup(-467575330)].IsEnabled = true;
      rowButtons[ResourceStrings.Lookup(-467575392)].IsEnabled = true;
      rowButtons[ResourceStrings.Lookup(-467575436)].IsEnabled = true;
    }
    else {
      barItems[ResourceStrings.Lookup(-467574804)].IsEnabled = false;
      rowButtons[ResourceStrings.Lookup(-467574804)].IsEnabled = false;

      barItems[ResourceStrings.Lookup(-467574883)].IsEnabled = false;
      rowButtons[ResourceStrings.Lookup(-467574883)].IsEnabled = false;

      barItems[ResourceStrings.Lookup(-467574976)].IsEnabled = false;
      rowButtons[ResourceStrings.Lookup(-467574976)].IsEnabled = false;

      barItems[ResourceStrings.Lookup(-467574995)].IsEnabled = false;
      rowButtons[ResourceStrings.Lookup(-467574995)].IsEnabled = false;

      barItems[ResourceStrings.Lookup(-467575653)].IsEnabled = false;
      rowButtons[ResourceStrings.Lookup(-467575653)].IsEnabled = false;

      barItems[ResourceStrings.Lookup(-467575628)].IsEnabled = false;
      rowButtons[ResourceStrings.Lookup(-467575628)].IsEnabled = false;

      rowButtons[ResourceStrings.Lookup(-467575330)].IsEnabled = false;
      rowButtons[ResourceStrings.Lookup(-467575392)].IsEnabled = false;
      rowButtons[ResourceStrings.Lookup(-467575436)].IsEnabled = false;
    }
  }
  #endregion

  #region Menu Commands
  /// <summary>
  /// Same flow as the other formula commands, with fields from TradeRowExporter.WriteTrade, passed
  /// true, and position-level catalog entries.
  /// </summary>
  private void OnPositionFormulaClick(object sender, ItemClickEventArgs e) {
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
      var values = new Dictionary<string, object>();
      TradeRowExporter.WriteTrade(GetGrid().SelectedItem, true, SequenceExtensions.ToSingleEnumerable(values));

      DomainEntryBase domainEntry;
      switch (GetGrid().SelectedItem.InstrumentType) {
        case InstrumentType.Forex:
          domainEntry = DomainCatalog.Current().GetPositionCommissionEntry();
          break;
        case InstrumentType.Futures:
          domainEntry = DomainCatalog.Current().GetPositionQuantityEntry();
          break;
        case InstrumentType.Share:
          domainEntry = DomainCatalog.Current().GetPositionEntry();
          break;
        case InstrumentType.ShareMargin:
          domainEntry = DomainCatalog.Current().GetPositionPriceEntry();
          break;
        default:
          throw new InvalidEnumException(GetGrid().SelectedItem.InstrumentType, ResourceStrings.Lookup(-467578628));
      }

      ActionLauncher.OpenFormulaEditor(GetUserSession(), domainEntry, values, GetHost().GetOwnerWindow());
    }
  }

  /// <summary>
  /// The dialog edits _tradesFilterModel itself; the change reaches the query only at the next
  /// load, through its working copy.
  /// </summary>
  private void OnSelectTradeFilterClick(object sender, ItemClickEventArgs e) {
    DialogLauncher.ShowDialogSafely(() => new SelectTradeFilterWindow(GetUserSession().GetUserId(), _tradesFilterModel),
                                    GetHost().GetOwnerWindow());
  }

  /// <summary>
  /// Runs only with a selected row and a Yes answer to the confirmation, then deletes by the
  /// trade's open-side record.
  /// </summary>
  private void OnDeleteOpenTradeClick(object sender, ItemClickEventArgs e) {
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem) &&
        DXMessageBox.Show(GetHost().GetOwnerWindow(),
                          ResourceStrings.Lookup(-467578801),
                          ResourceStrings.Lookup(-467578859),
                          MessageBoxButton.YesNo,
                          MessageBoxImage.Question) == MessageBoxResult.Yes) {
      var trade = GetGrid().SelectedItem;
      TradeWindowHelper.EditOpenPortfolioEntryWithDeleting(GetUserSession(), trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
    }
  }

  /// <summary>
  /// Only a sold trade has a close-side record to open; an unsold trade gets a warning message
  /// instead.
  /// </summary>
  private void OnShowCloseTradeClick(object sender, ItemClickEventArgs e) {
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
      var trade = GetGrid().SelectedItem;
      if (trade.IsSold) {
        TradeWindowHelper.EditClosePortfolioEntry(GetHost().GetOwnerWindow(), GetUserSession(), trade.CloseTradeBaseObject.TypeSafeCloseTradeBaseObjectID);
        return;
      }

      DXMessageBox.Show(GetHost().GetOwnerWindow(),
                        ResourceStrings.Lookup(-467578823),
                        ResourceStrings.Lookup(-467578396),
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
    }
  }

  /// <summary>
  /// An unsold trade has no close-side record, so it gets a warning and returns before the
  /// confirmation is shown.
  /// </summary>
  private void OnDeleteCloseTradeClick(object sender, ItemClickEventArgs e) {
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
      var trade = GetGrid().SelectedItem;
      if (!trade.IsSold) {
        DXMessageBox.Show(GetHost().GetOwnerWindow(),
                          ResourceStrings.Lookup(-467578490),
                          ResourceStrings.Lookup(-467578552),
                          MessageBoxButton.OK,
                          MessageBoxImage.Exclamation);
        return;
      }

      if (DXMessageBox.Show(GetHost().GetOwnerWindow(),
                            ResourceStrings.Lookup(-467578801),
                            ResourceStrings.Lookup(-467578859),
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == MessageBoxResult.Yes) {
        TradeWindowHelper.EditCloseePortfolioEntryWithDeleting(GetUserSession(), trade.CloseTradeBaseObject.TypeSafeCloseTradeBaseObjectID);
        // Reloads the grid after the deletion, using the current filters.
        Refresh();
      }
    }
  }

  /// <summary>
  /// Recalculates the open-side record directly, with no confirmation; the command is enabled only
  /// for adjusted trades.
  /// </summary>
  private void OnRecalculateTradeClick(object sender, ItemClickEventArgs e) {
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
      OpenTradeQueries.RecalculateOpenTrade(GetGrid().SelectedItem.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
    }
  }
  #endregion

  /// <summary>
  /// Opens the editor of the selected trade: the close trade when the trade is sold, otherwise the
  /// open trade.
  /// </summary>
  private void OnEditTradeClick(object sender, ItemClickEventArgs e) {
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
      TradeBase trade = GetGrid().SelectedItem;
      // Same choice as OnShowCloseTradeClick, except an unsold trade opens the open-side editor
      // instead of showing a warning.
      if (trade.IsSold) {
        TradeWindowHelper.EditClosePortfolioEntry(GetHost().GetOwnerWindow(), GetUserSession(), trade.CloseTradeBaseObject.TypeSafeCloseTradeBaseObjectID);
        return;
      }

      TradeWindowHelper.EditOpenPortfolioEntry(GetHost().GetOwnerWindow(), GetUserSession(), trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
    }
  }
}
