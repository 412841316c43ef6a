/*
 * Holds the dividends grid model's date range, taken through its Clone method, and its show-all
 * flag, both read once at construction; the getters return those stored values.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend;

public sealed class AustralianDividendsFilterState
{
    private readonly ObservableDateTimeRange _DateTimeRange;
    private readonly bool _ShowAll;

    public AustralianDividendsFilterState(AustralianDividendsGridViewPanelModel viewModel)
    {
        _DateTimeRange = viewModel.DateTimeRange.Clone();
        _ShowAll = viewModel.ShowAll;
    }

    public ObservableDateTimeRange GetDateTimeRange()
    {
        return _DateTimeRange;
    }

    public bool GetShowAll()
    {
        return _ShowAll;
    }
}
