/*
 * Reads the closed-trades grid panel's date range, through its Clone, and its show-all flag once
 * at construction, and returns them from the getters; the flag is a copied bool, so later changes
 * to the panel's flag are not seen here.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Trade;

public sealed class ClosedTradesFilter
{
    private readonly ObservableDateTimeRange schedulerClosedTradesDateTimeRange;
    private readonly bool                    showAllClosedTrades;

    public ClosedTradesFilter(ClosedTradesGridViewPanelModel closedTradesGridViewPanelModel)
    {
        schedulerClosedTradesDateTimeRange = closedTradesGridViewPanelModel.DateTimeRange.Clone();
        showAllClosedTrades                = closedTradesGridViewPanelModel.ShowAll;
    }

    public ObservableDateTimeRange GetDateTimeRange() => schedulerClosedTradesDateTimeRange;

    public bool GetShowAll() => showAllClosedTrades;
}
