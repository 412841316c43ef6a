/*
 * Shows trade group unions in a grid, loaded through a filter built from the user session, a fixed
 * status type and, unless "show all" is set, a date range. The constructor sets up listeners,
 * columns, the row menu, bar items and property links in an order where later steps use what
 * earlier ones created. It then places the grid in the panel's view content and subscribes to
 * reload messages. Each load first takes a working copy of the panel model in OnLoadingStarted,
 * and CreateLoadTask reads only that copy, not the live model.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Bars;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.TradeGroupUnion;
using Views;
using TradeGroupUnion = PortfolioManager.BusinessModel.TradeGroupUnion;

public sealed partial class TradeGroupUnionsPanel : GridViewPanelBase<TradeGroupUnion, DividendViewModel>
{
    /// <summary>
    /// Set once at construction and passed to FilterByStatus on every load, so a panel instance
    /// always shows unions of this one status.
    /// </summary>
    private readonly TradeGroupUnionStatusType _tradeUnionStatusType;
    /// <summary>
    /// The live model the date range bar items and the ShowAll link are bound to; user edits land
    /// here and reach a load only through the working copy.
    /// </summary>
    private readonly TradeGroupUnionsGridViewPanelModel _tradeUnionsGridViewPanelModel;
    /// <summary>
    /// Null until the first OnLoadingStarted; CreateLoadTask dereferences it without a check, so it
    /// relies on OnLoadingStarted running before it in every load.
    /// </summary>
    private TradeGroupFilterState _tradeUnionsGridViewPanelModelWorkingCopy;

    /// <summary>
    /// The listeners are kept in fields, so the panel holds a reference to each for its own
    /// lifetime; the same refresh listener is passed to all five message subscriptions.
    /// </summary>
    private WeakEventListener<MessageEventArgs> _refreshTradeGridEventHandler;
    private WeakEventListener<ItemClickEventArgs> _viewDetailsMenuClickHandler;
    private WeakEventListener<ItemClickEventArgs> _refreshTradeGridMenuClickHandler;

    /// <summary>
    /// The order matters: the listener fields must exist before the menu, bar item and subscription
    /// steps pass them on. The row button must exist before InitializeLinks indexes it by key. The
    /// bar items must exist before ToggleLoadParametersControlGroup looks them up.
    /// </summary>
    public TradeGroupUnionsPanel(DocumentPanelManager documentPanelManager, UserSession userSession, TradeGroupUnionStatusType tradeUnionStatusType)
        : base(documentPanelManager, userSession, ResourceStrings.Lookup(-467582392))
    {
        _tradeUnionStatusType = tradeUnionStatusType;
        _tradeUnionsGridViewPanelModel = new TradeGroupUnionsGridViewPanelModel();
        InitializeWeakEventHandlers();
        InitializeColumns();
        InitializeGridMenus();
        InitializeBarItems();
        InitializeLinks();
        // Sets the initial enabled state of the date range items from the model's ShowAll value,
        // since the property link only fires on later changes.
        ToggleLoadParametersControlGroup();

        CreateJob().ViewContent = GetGrid().Grid;
        // Subscribing comes last, after the grid is placed in the view, so a reload message can
        // only trigger Refresh on a fully built panel.
        SubscribeToRefreshEvents();
    }

    private void InitializeWeakEventHandlers()
    {
        // Sender and arguments are ignored; any of the subscribed reload messages triggers a full
        // Refresh, which rebuilds the filter from scratch.
        _refreshTradeGridEventHandler = new WeakEventListener<MessageEventArgs>((s, e) => Refresh());
        _viewDetailsMenuClickHandler = new WeakEventListener<ItemClickEventArgs>((s, e) =>
                                                                                 {
                                                                                     // The launch only happens when ValidateNotNull
                                                                                     // returns true for the selected item, with the owner
                                                                                     // window passed for any dialog it shows.
                                                                                     if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
                                                                                     {
                                                                                         var parameters = new Dictionary<string, object>();
                                                                                         // Serialize gets the dictionary wrapped in a
                                                                                         // one-item sequence, and the same dictionary
                                                                                         // instance is then given to ActionLauncher, so
                                                                                         // whatever Serialize writes into it becomes the
                                                                                         // launch parameters.
                                                                                         TradeGroupUnionSerializer.Serialize(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(parameters));
                                                                                         // The launched entry comes from the current domain
                                                                                         // catalog and is parented to the host's owner
                                                                                         // window.
                                                                                         ActionLauncher.Launch(GetUserSession(), DomainCatalog.Current().GetTradeGroupUnionEntry(), parameters, GetHost().GetOwnerWindow());
                                                                                     }
                                                                                 });
        // Separate listener for the refresh bar item, with the same effect as a reload message.
        _refreshTradeGridMenuClickHandler = new WeakEventListener<ItemClickEventArgs>((s, e) => Refresh());
    }

    private void InitializeLinks()
    {
        // Changing ShowAll only re-enables or disables the date range items here; it does not
        // reload, so the new value takes effect on the next load.
        GetPropertyChangedLinks().SubscribeLazy(_tradeUnionsGridViewPanelModel,
                                                tug => tug.ShowAll,
                                                () =>
                                                {
                                                    ToggleLoadParametersControlGroup();
                                                });

        // Keeps the details button enabled exactly while a row is selected; for example, clearing
        // the selection sets IsEnabled to false. The key must match the one used in
        // InitializeGridMenus, or the indexer lookup fails.
        GetPropertyChangedLinks().SubscribeLazy(GetGrid(),
                                                g => g.SelectedItem,
                                                () =>
                                                {
                                                    if (GetGrid().SelectedItem != null)
                                                        GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = true;
                                                    else
                                                        GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = false;
                                                });
    }

    private void SubscribeToRefreshEvents()
    {
        // All five subscriptions use the current session, the same refresh listener and the same
        // true flag, so a reload of any of these message types reloads this whole grid.
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeGroupUnions, GetSession(), _refreshTradeGridEventHandler, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTrades, GetSession(), _refreshTradeGridEventHandler, true);
        //register for posting of closedTrades refresh notification
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadClosedTrades, GetSession(), _refreshTradeGridEventHandler, true);
        //register for posting of tradeExpenses refresh notification
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeExpenses, GetSession(), _refreshTradeGridEventHandler, true);
        //register for posting of incomes refresh notification
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), _refreshTradeGridEventHandler, true);
    }

    /// <summary>
    /// The date range items (enabled by ToggleLoadParametersControlGroup) and the refresh button.
    /// </summary>
    private void InitializeBarItems()
    {
        // The panel bar is added first so the date range and refresh items added next have a bar
        // to go on.
        AddPanelBar();
        // Bound to the live model's DateTimeRange, not the working copy, so a changed range is
        // picked up only when the next load takes a new copy.
        AddDateRangeBarItems(_tradeUnionsGridViewPanelModel.DateTimeRange);
        // Uses the refresh listener created in InitializeWeakEventHandlers, which must already be
        // set or a null would be passed here.
        AddRefreshBarItem(_refreshTradeGridMenuClickHandler);
    }

    private void InitializeGridMenus()
    {
        // Created disabled by the last lambda; the SelectedItem link in InitializeLinks enables it
        // once a row is selected.
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574238),
                                       ResourceStrings.Lookup(-467573812),
                                       ResourceStrings.Lookup(-467573778),
                                       _viewDetailsMenuClickHandler,
                                       button => button.IsEnabled = false);
    }

    private void InitializeColumns()
    {
        // Shared options action; every column given it starts hidden. Name, Trades.Count,
        // PercentProfitable and TotalProfitLoss get no hiding action, so they are the columns left
        // visible by default, while Description is hidden through its own options.
        Action<ColumnOptions> hideColumn = options => options.SetVisible(false);

        // Name and Description are the only columns marked read-only through their options; the
        // trade statistic columns pass false as the third argument and either null or hideColumn.
        GetGrid().AddConverterColumn(tgu => tgu.Name, ResourceStrings.Lookup(-467430428), options => options.SetReadOnly(true));
        GetGrid().AddHtmlColumn(tgu => tgu.Description, ResourceStrings.Lookup(-467417051), options =>
                                                                                            {
                                                                                                options.SetReadOnly(true);
                                                                                                options.SetVisible(false);
                                                                                            });
        // The remaining columns read aggregate values from each union's Trades; money values use
        // money columns, counts use link columns, and days held and ratios use check columns.
        GetGrid().AddLinkColumn(tgu => tgu.Trades.Count, ResourceStrings.Lookup(-467580230), false, null);
        GetGrid().AddObjectColumn(tgu => tgu.Trades.PercentProfitable, ResourceStrings.Lookup(-467580343), false, null);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalProfitLoss, ResourceStrings.Lookup(-467580330), false, null);
        GetGrid().AddObjectColumn(tgu => tgu.Trades.AnnualizedPercentProfitLoss, ResourceStrings.Lookup(-467580290), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageBuyTradeExpenseAmount, ResourceStrings.Lookup(-467580397), false, hideColumn);
        GetGrid().AddCheckColumn(tgu => tgu.Trades.AverageDaysHeld, ResourceStrings.Lookup(-467579958), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageLoss, ResourceStrings.Lookup(-467579950), false, hideColumn);
        GetGrid().AddObjectColumn(tgu => tgu.Trades.AveragePercentLoss, ResourceStrings.Lookup(-467579935), false, hideColumn);
        GetGrid().AddObjectColumn(tgu => tgu.Trades.AveragePercentProfit, ResourceStrings.Lookup(-467580020), false, hideColumn);
        GetGrid().AddObjectColumn(tgu => tgu.Trades.AveragePercentProfitLoss, ResourceStrings.Lookup(-467579991), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageProfit, ResourceStrings.Lookup(-467580081), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageProfitLoss, ResourceStrings.Lookup(-467580080), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageSellTradeExpenseAmount, ResourceStrings.Lookup(-467580034), false, hideColumn);
        GetGrid().AddCheckColumn(tgu => tgu.Trades.BreakEvenAverageDaysHeld, ResourceStrings.Lookup(-467580138), false, hideColumn);
        GetGrid().AddLinkColumn(tgu => tgu.Trades.BreakEvenTradesCount, ResourceStrings.Lookup(-467580107), false, hideColumn);
        GetGrid().AddCheckColumn(tgu => tgu.Trades.LosingAverageDaysHeld, ResourceStrings.Lookup(-467580713), false, hideColumn);
        GetGrid().AddLinkColumn(tgu => tgu.Trades.LosingTradesCount, ResourceStrings.Lookup(-467580682), false, hideColumn);
        GetGrid().AddObjectColumn(tgu => tgu.Trades.PercentLosing, ResourceStrings.Lookup(-467580772), false, hideColumn);
        GetGrid().AddCheckColumn(tgu => tgu.Trades.ProfitableAverageDaysHeld, ResourceStrings.Lookup(-467580767), false, hideColumn);
        GetGrid().AddLinkColumn(tgu => tgu.Trades.ProfitableTradesCount, ResourceStrings.Lookup(-467580860), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalBrokerageTradeExpenseAmount, ResourceStrings.Lookup(-467580826), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalBuyBrokerageTradeExpenseAmount, ResourceStrings.Lookup(-467580899), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalBuyMarginTradeExpenseAmount, ResourceStrings.Lookup(-467580468), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.NetLiquidationValue, ResourceStrings.Lookup(-467580424), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.NetLiquidationValueAtStopLoss, ResourceStrings.Lookup(-467580540), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.NetLiquidationValueAtTarget, ResourceStrings.Lookup(-467580483), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalBuyNetAmount, ResourceStrings.Lookup(-467580585), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalBuyOtherTradeExpenseAmount, ResourceStrings.Lookup(-467580558), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalBuyTradeExpenseAmount, ResourceStrings.Lookup(-467580631), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalFinalMarketExposure, ResourceStrings.Lookup(-467579198), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageFinalMarketExposure, ResourceStrings.Lookup(-467579168), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.SmallestFinalMarketExposure, ResourceStrings.Lookup(-467579260), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.LargestFinalMarketExposure, ResourceStrings.Lookup(-467579207), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalInitialMarketExposure, ResourceStrings.Lookup(-467579299), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageInitialMarketExposure, ResourceStrings.Lookup(-467579279), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.SmallestInitialMarketExposure, ResourceStrings.Lookup(-467579349), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.LargestInitialMarketExposure, ResourceStrings.Lookup(-467578942), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalLoss, ResourceStrings.Lookup(-467578908), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalInitialMarginWithCosts, ResourceStrings.Lookup(-467578891), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageInitialMarginWithCosts, ResourceStrings.Lookup(-467578967), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.SmallestInitialMarginWithCosts, ResourceStrings.Lookup(-467579069), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.LargestInitialMarginWithCosts, ResourceStrings.Lookup(-467579014), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalInitialMargin, ResourceStrings.Lookup(-467579108), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalMarginTradeExpenseAmount, ResourceStrings.Lookup(-467579077), false, hideColumn);
        GetGrid().AddObjectColumn(tgu => tgu.Trades.TotalPercentProfitLoss, ResourceStrings.Lookup(-467579693), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalProfit, ResourceStrings.Lookup(-467579661), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalSellBrokerageTradeExpenseAmount, ResourceStrings.Lookup(-467579770), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalSellMarginTradeExpenseAmount, ResourceStrings.Lookup(-467579722), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalSellNetAmount, ResourceStrings.Lookup(-467579805), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalSellOtherTradeExpenseAmount, ResourceStrings.Lookup(-467579889), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalSellTradeExpenseAmount, ResourceStrings.Lookup(-467579845), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalTradeExpenseAmount, ResourceStrings.Lookup(-467579427), false, hideColumn);
        GetGrid().AddLinkColumn(tgu => tgu.Trades.NumberOfPositionsWithStopLoss, ResourceStrings.Lookup(-467579406), false, hideColumn);
        GetGrid().AddLinkColumn(tgu => tgu.Trades.NumberOfPositionsWithoutStopLoss, ResourceStrings.Lookup(-467579477), false, hideColumn);
        GetGrid().AddLinkColumn(tgu => tgu.Trades.NumberOfPositionsWithTarget, ResourceStrings.Lookup(-467579577), false, hideColumn);
        GetGrid().AddLinkColumn(tgu => tgu.Trades.NumberOfPositionsWithoutTarget, ResourceStrings.Lookup(-467579527), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalOriginalRisk, ResourceStrings.Lookup(-467579626), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.TotalValueAtRisk, ResourceStrings.Lookup(-467579588), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageOriginalRisk, ResourceStrings.Lookup(-467582246), false, hideColumn);
        GetGrid().AddMoneyColumn(tgu => tgu.Trades.AverageValueAtRisk, ResourceStrings.Lookup(-467582234), false, hideColumn);
        GetGrid().AddCheckColumn(tgu => tgu.Trades.AverageRiskToRewardRatio, ResourceStrings.Lookup(-467582334), false, hideColumn);
        GetGrid().AddCheckColumn(tgu => tgu.Trades.ExpectancyRatio, ResourceStrings.Lookup(-467582303), false, hideColumn);
    }

    protected override void OnLoadingStarted()
    {
        // The base handler runs first; then the working copy is taken, so the load that follows
        // sees the ShowAll flag and date range as they stood at this moment.
        base.OnLoadingStarted();

        _tradeUnionsGridViewPanelModelWorkingCopy = _tradeUnionsGridViewPanelModel.MakeWorkingCopy();
    }

    protected override Optional<ListValuePair<TradeGroupUnion, DividendViewModel>> CreateLoadTask()
    {
        // A new state object per load, so filter criteria from a previous load never accumulate.
        var businessModelState = new BusinessModelStateImpl(GetUserSession());

        // With ShowAll true, no date criterion is added and only the status filter limits the
        // result.
        if (!_tradeUnionsGridViewPanelModelWorkingCopy.GetShowAll())
        {
            // With a valid range, one date criterion is added. With an invalid one, an error is
            // logged and the load still proceeds without a date criterion.
            if (_tradeUnionsGridViewPanelModelWorkingCopy.GetDateTimeRange().IsValid(false))
            {
                businessModelState.TradeFilterList.AddItem(TradeFilterCriteria.ForDataRange(_tradeUnionsGridViewPanelModelWorkingCopy.GetDateTimeRange()));
            }
            else
            {
                LogMessage(PortfolioManager.Core.MessageType.Error, ResourceStrings.Lookup(-467571948));
            }
        }

        // The status filter is applied on every load, whatever ShowAll is; ApplyFilters runs after
        // FilterByStatus so the status criterion is part of the applied set.
        var filter = new TradeGroupUnionFilter(businessModelState);
        filter.FilterByStatus(_tradeUnionStatusType);
        filter.ApplyFilters();
        // The host's dispatcher is bound to the filter after the filters are applied and before
        // its BusinessModels are handed to the grid.
        filter.BindDispatcher(GetHost().GetDispatcher());

        // Pairs the filtered business models with a newly created DividendViewModel; the pair is
        // converted to the Optional return type implicitly.
        return new ListValuePair<TradeGroupUnion, DividendViewModel>(filter.BusinessModels, DividendViewModel.Create());
    }

    private void ToggleLoadParametersControlGroup()
    {
        // Reads the live model, not the working copy, so the items follow the current ShowAll
        // flag. For example, ShowAll true sets IsEnabled false on both keyed items, and false
        // enables them. Both keys must already be registered by InitializeBarItems.
        BarItem rootGroup = CreateJob().BarItems[ResourceStrings.Lookup(-467572055)];
        rootGroup.IsEnabled = !_tradeUnionsGridViewPanelModel.ShowAll;
        CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !_tradeUnionsGridViewPanelModel.ShowAll;
    }
}
