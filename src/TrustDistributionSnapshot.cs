/*
 * Captures a trust-distribution panel model's date range and show-all flag when it is built, so
 * later reads come from this object rather than from the live model.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;

public sealed class TrustDistributionSnapshot
{
    private readonly ObservableDateTimeRange dateTimeRange;
    private readonly bool showAll;

    public TrustDistributionSnapshot(CustomTrustDistributionGridViewPanelModel viewPanelModel)
    {
        // The range is cloned, not shared with the panel model. The bool flag is copied by value.
        dateTimeRange = viewPanelModel.DateTimeRange.Clone();
        showAll = viewPanelModel.ShowAll;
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
