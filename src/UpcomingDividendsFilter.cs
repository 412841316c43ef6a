/*
 * Copies the grid model's ShowOnlyApplicable flag once, at construction. GetShowOnlyApplicable
 * keeps returning that copy even if the model's flag changes later.
 */
using PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend;

public sealed class UpcomingDividendsFilter
{
    private readonly bool _showOnlyApplicable;

    public UpcomingDividendsFilter(UpcomingDividendsGridViewPanelModel model)
    {
        _showOnlyApplicable = model.ShowOnlyApplicable;
    }

    public bool GetShowOnlyApplicable()
    {
        return _showOnlyApplicable;
    }
}
