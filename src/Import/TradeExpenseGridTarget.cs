using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.TradeExpense;
using MessageType = PortfolioManager.Core.MessageType;

/// <summary>
/// A custom grid over the trade expenses: one row per expense (in the date range unless "show
/// all"), one value per grid column, each column's formula fed the expense's fields.
/// </summary>
public sealed class TradeExpenseGridTarget : CustomGridPresenter<ITradeExpense>
{
    private readonly TradeExpensesGridViewPanelModel model;
    private TradeExpensesViewState viewState;
    private readonly WeakEventListener<MessageEventArgs> reloadListener;

    public TradeExpenseGridTarget(DocumentPanelManager panelManager, UserSession session, TypeSafeObjectID<CustomGridObject> customGridObjectID)
        : base(panelManager, session, customGridObjectID)
    {
        model = new TradeExpensesGridViewPanelModel();
        // Held in a field so the weak listener lives as long as the panel.
        reloadListener = new WeakEventListener<MessageEventArgs>((sender, e) => Refresh());
        CreateJob().ViewContent = GetGrid().Grid;
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeExpenses, GetSession(), reloadListener, true);
    }

    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        // One load reads one snapshot of the show-all flag and the date range.
        viewState = model.MakeWorkingCopy();
    }

    protected override Optional<ListValuePair<CustomGridRow<ITradeExpense>, DividendViewModel>> LoadSourceRecords()
    {
        var state = new BusinessModelStateImpl(GetUserSession());
        if (!viewState.GetShowAll())
        {
            if (viewState.GetDateTimeRange().IsValid(false))
            {
                state.DataRange.ExtendRange(true, viewState.GetDateTimeRange());
            }
            else
            {
                LogMessage(MessageType.Error, "The date range of the grid is not valid; all trade expenses are shown.");
            }
        }

        if (!state.Session.TryGetObject(GetGridObjectId(), out CustomGridObject customGridObject))
        {
            LogMessage(MessageType.Error, "The custom grid does not exist any more.");
            return OptionFactory.GetSharedInstance();
        }

        var expenses = new TradeExpenseProvider(state);
        var columns = new CustomGridBinding(state, customGridObject).BusinessModels.OrderBy(column => column.Order).ToBufferedList();
        var rows = new ResultList<CustomGridRow<ITradeExpense>>();
        foreach (ITradeExpense expense in expenses.BusinessModels)
        {
            var values = new Result<object>[columns.Count];
            for (int index = 0; index < columns.Count; index++)
            {
                CustomGridColumn column = columns[index];
                // The column's formula sees this expense's fields while its output is read.
                column.BeginParameterUpdate();
                TradeExpenseExporter.WriteExpenseFields(expense, column.Parameters.ToSingleEnumerable());
                column.EndParameterUpdate();
                values[index] = column.CalculatedOutput;
            }

            rows.Add(new CustomGridRow<ITradeExpense>(expense, values));
        }

        return new ListValuePair<CustomGridRow<ITradeExpense>, DividendViewModel>(rows, DividendViewModel.CreateDefault());
    }
}
