/*
 * Shows the trade groups of one status in a grid panel, with a date-range filter, a show-all
 * switch, a per-row edit button and a refresh button. The constructor wires things in a fixed
 * order: listener objects first, then grid columns, the edit button, ribbon items and property
 * subscriptions, and last the message subscriptions that ask for reloads. Each load copies the
 * panel model in OnLoadingStarted. CreateLoadTask then builds a trade group collection filtered by
 * status and, unless show-all is set, by the date range. The five reload messages and the refresh
 * button all lead to Refresh.
 */
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.TradeGroup;
using System.Collections.Generic;

public sealed partial class TradeGroupsViewModel : GridViewPanelBase<TradeGroup, DividendViewModel> {
  /// <summary>
  /// Fixed for the panel's lifetime and passed to FilterByStatus on every load, so one instance
  /// only ever lists groups of this status.
  /// </summary>
  private readonly TradeGroupStatusType tradeGroupStatusType;
  /// <summary>
  /// Live panel model. Its ShowAll drives the ribbon item state, and its DateTimeRange is given to
  /// the date-range bar items and read directly at load time.
  /// </summary>
  private readonly TradeGroupsGridViewPanelModel contentBasePanelModel;
  /// <summary>
  /// Replaced at the start of every load. It stays null until OnLoadingStarted first runs, so
  /// CreateLoadTask relies on that call coming before it.
  /// </summary>
  private TradeGroupsViewState contentBasePanelModelWorkingCopy;

  /// <summary>
  /// The listener objects are kept in fields so they stay referenced as long as this view model,
  /// after being handed to the message manager, grid and ribbon.
  /// </summary>
  private WeakEventListener<MessageEventArgs> PropertyChangedMessageHandle;
  private WeakEventListener<ItemClickEventArgs> EditSelectedTradeGroupHandle;
  private WeakEventListener<ItemClickEventArgs> EditTradeGroupByTearSheetDefinitionHandle;

  /// <summary>
  /// InstantiateMessageHandles must run first, because AddEditButton, ConfigureViewOptions and
  /// SetupHandles pass these fields on and would otherwise pass null. ConfigureViewOptions must
  /// come before UpdateRibbonItems, which looks up the bar items it adds.
  /// </summary>
  public TradeGroupsViewModel(DocumentPanelManager mainDockPanel, UserSession session, TradeGroupStatusType tradeGroupStatusType) : base(mainDockPanel, session, ResourceStrings.Lookup(-467580279)) {
    this.tradeGroupStatusType = tradeGroupStatusType;
    this.contentBasePanelModel = new TradeGroupsGridViewPanelModel();

    InstantiateMessageHandles();
    ConfigureGrid();
    AddEditButton();
    ConfigureViewOptions();
    ConfigureSelectedItemBehavior();
    UpdateRibbonItems();

    // The configured grid control becomes the job's displayed content.
    CreateJob().ViewContent = GetGrid().Grid;
    // Message subscriptions come last, so reload requests are registered only once the grid and
    // ribbon are fully set up.
    SetupHandles();
  }

  private void InstantiateMessageHandles() {
    PropertyChangedMessageHandle = new WeakEventListener<MessageEventArgs>(
        delegate (object sender, MessageEventArgs e) {
          Refresh();
        }
    );

    EditSelectedTradeGroupHandle = new WeakEventListener<ItemClickEventArgs>(
        delegate (object sender, ItemClickEventArgs e) {
          // The edit action goes ahead only when the selected row passes the not-null check
          // against the owner window, so clicking with no selection launches nothing.
          if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)) {
            var parameters = new Dictionary<string, object>();
            // Fills the empty dictionary with values taken from the selected trade group; the
            // dictionary is wrapped as a one-item sequence for the binder.
            ItemBinder.Bind(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(parameters));
            // Opens the trade group entry action with the bound parameters, owned by the host
            // window.
            ActionLauncher.Launch(GetUserSession(), DomainCatalog.Current().GetTradeGroupEntry(), parameters, GetHost().GetOwnerWindow());
          }
        }
    );

    EditTradeGroupByTearSheetDefinitionHandle = new WeakEventListener<ItemClickEventArgs>(
        delegate (object sender, ItemClickEventArgs e) {
          // Refresh-button handler: it ignores the click details and reloads the whole grid.
          Refresh();
        }
    );
  }

  private void ConfigureSelectedItemBehavior() {
    // While ShowAll is on, the date-range ribbon items are disabled, because CreateLoadTask
    // ignores the range in that case.
    GetPropertyChangedLinks().SubscribeLazy(contentBasePanelModel, x => x.ShowAll, UpdateRibbonItems);
    // Each selection change re-evaluates whether the row edit button is enabled.
    GetPropertyChangedLinks().SubscribeLazy(GetGrid(), x => x.SelectedItem, UpdateEditButtonState);
  }

  private void SetupHandles() {
    // All five message types go to the same listener, so any one of them for this session causes a
    // full Refresh.
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeGroups, GetSession(), PropertyChangedMessageHandle, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTrades, GetSession(), PropertyChangedMessageHandle, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadClosedTrades, GetSession(), PropertyChangedMessageHandle, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeExpenses, GetSession(), PropertyChangedMessageHandle, true);
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), PropertyChangedMessageHandle, true);
  }

  private void AddEditButton() {
    // The first argument, the caption, is also the key UpdateEditButtonState uses to find this
    // button. The initializer disables it, so it stays off until a row is selected.
    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574238), ResourceStrings.Lookup(-467573812), ResourceStrings.Lookup(-467573778), EditSelectedTradeGroupHandle, button => button.IsEnabled = false);
  }

  protected override void OnLoadingStarted() {
    base.OnLoadingStarted();
    // The working copy is taken here, before the base class registers its handlers.
    // CreateLoadTask reads ShowAll from this copy but reads DateTimeRange from the live model.
    contentBasePanelModelWorkingCopy = contentBasePanelModel.MakeWorkingCopy();
  }

  protected override Optional<ListValuePair<TradeGroup, DividendViewModel>> CreateLoadTask() {
    // A fresh filter state is built for each load, so date filters from earlier loads never pile
    // up.
    var irrelvantFilters = new BusinessModelStateImpl(GetUserSession());

    // With ShowAll on, no date filter is added and the range is not checked at all.
    if (!contentBasePanelModelWorkingCopy.GetShowAll()) {
      // Example: ShowAll off and a valid range gives exactly one trade filter. An invalid range
      // logs an error and the load goes on with no date filter, so all dates are shown.
      if (contentBasePanelModel.DateTimeRange.IsValid(false))
        irrelvantFilters.TradeFilterList.AddItem(TradeFilterCriteria.ForDataRange(contentBasePanelModel.DateTimeRange));
      else
        LogMessage(MessageType.Error, "Unable to create filter from date range");
    }

    // The status filter is set after the date filter is in the state and before ApplyFilters is
    // called once.
    var viewModel = new TradeGroupCollection(irrelvantFilters);
    viewModel.FilterByStatus(tradeGroupStatusType);
    viewModel.ApplyFilters();
    // Binds the collection to the host's dispatcher before its models are handed to the grid.
    viewModel.BindDispatcher(GetHost().GetDispatcher());

    // The grid rows are the collection's business models, paired with a default DividendViewModel.
    return new ListValuePair<TradeGroup, DividendViewModel>(viewModel.BusinessModels, DividendViewModel.CreateDefault());
  }

  /// <summary>
  /// The date range items that UpdateRibbonItems follows and the reload button.
  /// </summary>
  private void ConfigureViewOptions() {
    AddPanelBar();
    // Receives the live model's range, the same object CreateLoadTask reads at load time.
    AddDateRangeBarItems(contentBasePanelModel.DateTimeRange);
    // The refresh bar item is wired to the listener that only calls Refresh.
    AddRefreshBarItem(EditTradeGroupByTearSheetDefinitionHandle);
  }

  private void UpdateRibbonItems() {
    // Reads ShowAll from the live model, not the working copy, so the date-range items toggle at
    // once when ShowAll changes, without waiting for a reload.
    CreateJob().BarItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !contentBasePanelModel.ShowAll;
    CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !contentBasePanelModel.ShowAll;
  }

  private void UpdateEditButtonState() {
    // Uses the edit button's caption as the key; the button is enabled exactly when a row is
    // selected.
    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = GetGrid().SelectedItem != null;
  }

  private void ConfigureGrid() {
    GridBuilder<TradeGroup> Grid = GetGrid();
    // Visible by default are Name, Size, Profitable and Profit/Loss; only Name and Description
    // allow filtering. Every column after Description reads a statistic from the group's Trades,
    // so a new column needs a matching property there.
    Grid.AddConverterColumn(x => x.Name, "Name", column => column.SetFiltering(true));

    Grid.AddHtmlColumn(x => x.Description, "Description", column => {
      column.SetFiltering(true);
      column.SetVisible(false);
    });

    // The column configuration is null here and for the next two columns, so they keep the
    // builder's defaults and stay visible.
    Grid.AddLinkColumn(x => x.Trades.Count, "Size", false, null);

    Grid.AddObjectColumn(x => x.Trades.PercentProfitable, "Profitable", false, null);

    Grid.AddMoneyColumn(x => x.Trades.TotalProfitLoss, "Profit/Loss", false, null);

    // From here on, every column is hidden by default and can be shown by the user.
    Grid.AddObjectColumn(x => x.Trades.AnnualizedPercentProfitLoss, "Annualized", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageBuyTradeExpenseAmount, "Avg Buy Trade Cost", false, column => column.SetVisible(false));

    Grid.AddCheckColumn(x => x.Trades.AverageDaysHeld, "Average Days Held", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageLoss, "Average Loss", false, column => column.SetVisible(false));

    Grid.AddObjectColumn(x => x.Trades.AveragePercentLoss, "Average Percent Loss", false, column => column.SetVisible(false));

    Grid.AddObjectColumn(x => x.Trades.AveragePercentProfit, "Average Percent Profit", false, column => column.SetVisible(false));

    Grid.AddObjectColumn(x => x.Trades.AveragePercentProfitLoss, "Average Percent Profit/Loss", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageProfit, "Average Profit", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageProfitLoss, "Average Profit/Loss", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageSellTradeExpenseAmount, "Avg Sell Trade Cost", false, column => column.SetVisible(false));

    Grid.AddCheckColumn(x => x.Trades.BreakEvenAverageDaysHeld, "Break-even Average Days Held", false, column => column.SetVisible(false));

    Grid.AddLinkColumn(x => x.Trades.BreakEvenTradesCount, "Breakeven Trades", false, column => column.SetVisible(false));

    Grid.AddCheckColumn(x => x.Trades.LosingAverageDaysHeld, "Losing Average Days Held", false, column => column.SetVisible(false));

    Grid.AddLinkColumn(x => x.Trades.LosingTradesCount, "Losing Trades", false, column => column.SetVisible(false));

    Grid.AddObjectColumn(x => x.Trades.PercentLosing, "Percent Losing", false, column => column.SetVisible(false));

    Grid.AddCheckColumn(x => x.Trades.ProfitableAverageDaysHeld, "Profitable Average Days Held", false, column => column.SetVisible(false));

    Grid.AddLinkColumn(x => x.Trades.ProfitableTradesCount, "Profitable Trades", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalBrokerageTradeExpenseAmount, "Brokerage Cost", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalBuyBrokerageTradeExpenseAmount, "Buy Brokerage Cost", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalBuyMarginTradeExpenseAmount, "Buy Margin Cost", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.NetLiquidationValue, "Net Liquidation Value", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.NetLiquidationValueAtStopLoss, "Net Liquidation Value At Stop Loss", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.NetLiquidationValueAtTarget, "Net Liquidation Value At Target", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalBuyNetAmount, "Total Buy Net Amount", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalBuyOtherTradeExpenseAmount, "Total Buy Other Trade Expenses", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalBuyTradeExpenseAmount, "Total Buy Trade Expenses", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalFinalMarketExposure, "Total Final Market Exposure", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageFinalMarketExposure, "Average Final Market Exposure", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.SmallestFinalMarketExposure, "Smallest Final Market Exposure", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.LargestFinalMarketExposure, "Largest Final Market Exposure", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalInitialMarketExposure, "Total Initial Market Exposure", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageInitialMarketExposure, "Average Initial Market Exposure", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.SmallestInitialMarketExposure, "Smallest Initial Market Exposure", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.LargestInitialMarketExposure, "Largest Initial Market Exposure", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalLoss, "Total Loss", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalInitialMarginWithCosts, "Total Initial Margin With Costs", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageInitialMarginWithCosts, "Average Initial Margin With Costs", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.SmallestInitialMarginWithCosts, "Smallest Initial Margin With Costs", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.LargestInitialMarginWithCosts, "Largest Initial Margin With Costs", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalInitialMargin, "Total Initial Margin", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalMarginTradeExpenseAmount, "Margin Cost", false, column => column.SetVisible(false));

    Grid.AddObjectColumn(x => x.Trades.TotalPercentProfitLoss, "Total Percent Profit/Loss", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalProfit, "Total Profit", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalSellBrokerageTradeExpenseAmount, "Total Sell Brokerage Expense", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalSellMarginTradeExpenseAmount, "Total Sell Margin Expense", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalSellNetAmount, "Total Sell Net Amount", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalSellOtherTradeExpenseAmount, "Total Sell Other Expense", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalSellTradeExpenseAmount, "Total Sell Expense", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalTradeExpenseAmount, "Total Expense", false, column => column.SetVisible(false));

    Grid.AddLinkColumn(x => x.Trades.NumberOfPositionsWithStopLoss, "Number Of Positions With Stop-Loss", false, column => column.SetVisible(false));

    Grid.AddLinkColumn(x => x.Trades.NumberOfPositionsWithoutStopLoss, "Number Of Positions Without Stop-Loss", false, column => column.SetVisible(false));

    Grid.AddLinkColumn(x => x.Trades.NumberOfPositionsWithTarget, "Number Of Positions With Target", false, column => column.SetVisible(false));

    Grid.AddLinkColumn(x => x.Trades.NumberOfPositionsWithoutTarget, "Number Of Positions Without Target", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalOriginalRisk, "Total Original Risk", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.TotalValueAtRisk, "Total Value At Risk", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageOriginalRisk, "Average Original Risk", false, column => column.SetVisible(false));

    Grid.AddMoneyColumn(x => x.Trades.AverageValueAtRisk, "Average Value At Risk", false, column => column.SetVisible(false));

    Grid.AddCheckColumn(x => x.Trades.AverageRiskToRewardRatio, "Average Risk To Reward Ratio", false, column => column.SetVisible(false));

    Grid.AddCheckColumn(x => x.Trades.ExpectancyRatio, "Expectance Ratio", false, column => column.SetVisible(false));
  }
}
