/*
 * Shows trade expenses in a grid panel with date-range filtering, an edit button on each row and a
 * refresh bar button. The constructor builds the columns and buttons, links selection and ShowAll
 * changes to button enabling, and subscribes to reload messages that refresh the grid. Each load
 * takes a working copy of the panel model in OnLoadingStarted. CreateLoadTask then reads ShowAll
 * and the date range from that copy to limit what TradeExpenseProvider fetches.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.TradeExpense;

using System.Collections.Generic;

public sealed partial class TradeExpensesGridPanel : GridViewPanelBase<PortfolioManager.BusinessModel.ITradeExpense, DividendViewModel>
{
    /// <summary>
    /// Live filter settings bound to the date range bar items; loads read a copy of this object,
    /// not the object itself.
    /// </summary>
    private readonly TradeExpensesGridViewPanelModel tradeExpensesGridViewPanelModel;
    /// <summary>
    /// Snapshot replaced at the start of each load.
    /// </summary>
    private TradeExpensesViewState viewState;
    private readonly WeakEventListener<MessageEventArgs> tradeExpenseChangeGridEventHandler;
    private readonly WeakEventListener<DevExpress.Xpf.Bars.ItemClickEventArgs> editTradeExpenseClickedEventHandler;
    private readonly WeakEventListener<DevExpress.Xpf.Bars.ItemClickEventArgs> addTradeExpenseClickedEventHandler;
    public TradeExpensesGridPanel(DocumentPanelManager panelManager, UserSession session) : base(panelManager, session, ResourceStrings.Lookup(-467577577))
    {
        tradeExpensesGridViewPanelModel = new TradeExpensesGridViewPanelModel();

        // Any ReloadTradeExpenses message rebuilds the grid so edits made in another window show
        // up here.
        tradeExpenseChangeGridEventHandler = new WeakEventListener<MessageEventArgs>(
            (sender, e) =>
            {
                Refresh();
            });

        editTradeExpenseClickedEventHandler = new WeakEventListener<DevExpress.Xpf.Bars.ItemClickEventArgs>(
            (sender, e) =>
            {
                // Goes on only when a row is selected; the check is given the owner window.
                if(ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
                {
                    var arguments = new Dictionary<string, object>();

                    // Copies the selected expense's fields into the arguments dictionary, wrapped
                    // as a one-item sequence; the launched action receives that dictionary.
                    TradeExpenseExporter.WriteExpenseFields(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(arguments));

                    ActionLauncher.Launch(GetUserSession(), DomainCatalog.Current().GetTradeExpenseEntry(), arguments, GetHost().GetOwnerWindow());
                }
            });
        // Used by the refresh bar item; a click reloads the grid.
        addTradeExpenseClickedEventHandler = new WeakEventListener<DevExpress.Xpf.Bars.ItemClickEventArgs>(
            (sender, e) =>
            {
                Refresh();
            });

        AddColumns();

        AddRowCellMenuButtons();

        AddBarButtons();

        // ShowAll changes update the date bar items, and selection changes enable or disable the
        // edit row button.
        GetPropertyChangedLinks().SubscribeLazy(tradeExpensesGridViewPanelModel, model => model.ShowAll, UpdateBarItemStates);
        GetPropertyChangedLinks().SubscribeLazy(GetGrid(), grid => grid.SelectedItem,
            () =>
            {
                if (GetGrid().SelectedItem == null)
                {
                    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = false;
                }
                else
                {
                    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = true;
                }
            });

        // Called once here so the bar items match the initial ShowAll value; it must follow
        // AddBarButtons because it looks the items up by key.
        UpdateBarItemStates();

        CreateJob().ViewContent = GetGrid().Grid;

        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeExpenses, GetSession(), tradeExpenseChangeGridEventHandler, true);
    }

    private void AddRowCellMenuButtons()
    {
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574238), ResourceStrings.Lookup(-467573812), ResourceStrings.Lookup(-467573778), editTradeExpenseClickedEventHandler,
            button =>
            {
                // Starts disabled because no row is selected yet; the SelectedItem subscription
                // enables it later.
                button.IsEnabled = false;
            });
    }

    /// <summary>
    /// The date range items that UpdateBarItemStates follows and the reload button.
    /// </summary>
    private void AddBarButtons()
    {
        AddPanelBar();
        AddDateRangeBarItems(tradeExpensesGridViewPanelModel.DateTimeRange);
        AddRefreshBarItem(addTradeExpenseClickedEventHandler);
    }

    private void UpdateBarItemStates()
    {
        // The date range items are enabled only while ShowAll is off, since CreateLoadTask ignores
        // the range when ShowAll is on.
        CreateJob().BarItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !tradeExpensesGridViewPanelModel.ShowAll;
        CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !tradeExpensesGridViewPanelModel.ShowAll;
    }

    private void EnableDisableTopMenuButton()
    {
        if (GetGrid().SelectedItem == null)
        {
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = false;
        }
        else
        {
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = true;
        }
    }

    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        // Data loading reads the filter from this working copy, so it must be taken after the base
        // copy is initialised and before CreateLoadTask.
        viewState = tradeExpensesGridViewPanelModel.MakeWorkingCopy();
    }

    protected override Optional<ListValuePair<PortfolioManager.BusinessModel.ITradeExpense, DividendViewModel>> CreateLoadTask()
    {
        var controller = new BusinessModelStateImpl(GetUserSession());

        // With ShowAll set, no range is applied.
        if(!viewState.GetShowAll())
        {
            if(viewState.GetDateTimeRange().IsValid(false))
            {
                controller.DataRange.ExtendRange(true, viewState.GetDateTimeRange());
            }
            else
            {
                // An invalid range is logged, and the load still goes ahead without extending the
                // controller's range.
                LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571948));
            }
        }

        var dataAccessFacade = new TradeExpenseProvider(controller);

        // Binds the provider to the host dispatcher before its collection is handed to the grid.
        dataAccessFacade.BindDispatcher(GetHost().GetDispatcher());

        return new ListValuePair<PortfolioManager.BusinessModel.ITradeExpense, DividendViewModel>(dataAccessFacade.BusinessModels,
                                                 DividendViewModel.GetInstance());
    }

    private void AddColumns()
    {
        GetGrid().AddConverterColumn(tradeExpense => tradeExpense.TransactionDateTime, ResourceStrings.Lookup(-467580218), null);
        GetGrid().AddEnumColumn(tradeExpense => tradeExpense.TradeExpenseType, ResourceStrings.Lookup(-467580192), null);
        GetGrid().AddConverterColumn(tradeExpense => tradeExpense.Name, ResourceStrings.Lookup(-467430428), null);
        GetGrid().AddConverterColumn(tradeExpense => tradeExpense.Currency.Code, ResourceStrings.Lookup(-467532118), null);
        GetGrid().AddMoneyColumn(tradeExpense => tradeExpense.Amount, ResourceStrings.Lookup(-467416675), false, null);
    }
}
