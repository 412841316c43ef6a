/*
 * Plugin descriptor for the maximum drawdown chart: it reuses the chart's title and footer as its
 * name and description, and each factory call builds a freshly refreshed view model.
 */
using System;

public sealed class ReportDescriptor : IPluginDescriptor
{
    public string Name { get { return MaximumDrawdownChartViewModel.ChartTitle; } }

    public string Description { get { return MaximumDrawdownChartViewModel.ChartFooter; } }

    public Func<IJobFactory> CreateFactory(DocumentPanelManager documentPanelManager, UserSession userSession)
    {
        return () =>
        {
            var viewModel = new MaximumDrawdownChartViewModel(documentPanelManager, userSession);
            viewModel.Refresh();
            return viewModel;
        };
    }
}
