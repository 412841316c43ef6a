using JetBrains.Annotations;
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.TradeGroup;

/// <summary>
/// Copies the trade groups grid model's date range and ShowAll flag when a load starts, so later
/// changes to the model do not alter the copy.
/// </summary>
public sealed class TradeGroupsViewState
{
    private readonly ObservableDateTimeRange dateTimeRange;
    private readonly bool showAll;

    public TradeGroupsViewState([NotNull] TradeGroupsGridViewPanelModel model)
    {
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
