/*
 * A bindable holder for a chart's quote type, which raises change notification through SetProperty
 * and hands itself to BarChartQuotesHolder to create a working copy.
 */
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;


namespace PortfolioManager.UI.ViewPanel.Chart.Bar
{
    public class BarChartViewPanelModel : SimpleBindableObject
    {
        private TickerQuotesType tickerQuotesType;

        public BarChartQuotesHolder MakeWorkingCopy()
        {
            return new BarChartQuotesHolder(this);
        }

        public TickerQuotesType TickerQuotesType { get => tickerQuotesType; set => SetProperty(ref tickerQuotesType, value, () => TickerQuotesType); }
    }
}
