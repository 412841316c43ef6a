/*
 * Keeps the quotes type read from a bar chart panel model when built, and GetQuotesType returns
 * that captured value rather than rereading the model.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Chart.Bar;

public sealed class BarChartQuotesHolder
{
    private readonly TickerQuotesType TickerQuotesType;
    public BarChartQuotesHolder(BarChartViewPanelModel barChartViewPanelModel)
    {
        this.TickerQuotesType = barChartViewPanelModel.TickerQuotesType;
    }

    public TickerQuotesType GetQuotesType()
    {
        var TickerQuotesType = this.TickerQuotesType;

        return TickerQuotesType;
    }
}
