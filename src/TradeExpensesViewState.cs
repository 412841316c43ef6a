/*
 * Holds a trade expenses grid panel's date range and show-all flag, read once when the state is
 * built.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.TradeExpense;

public sealed class TradeExpensesViewState
{
    private readonly ObservableDateTimeRange dateTimeRange;
    private readonly bool showAll;

    public TradeExpensesViewState(TradeExpensesGridViewPanelModel model)
    {
        // Keeps the range returned by Clone rather than the panel's own instance.
        dateTimeRange = model.DateTimeRange.Clone();
        showAll = model.ShowAll;
    }

    public ObservableDateTimeRange GetDateTimeRange()
    {
        return dateTimeRange;
    }

    public bool GetShowAll()
    {
        return showAll;
    }
}
