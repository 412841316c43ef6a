using PortfolioManager.UI.ViewPanel.Chart.Bar;

public sealed partial class IncomeChartViewPanel
{
	/// <summary>
	/// Gives the panel its bar items: the periodicity the incomes are summed by and a button that
	/// reloads the chart.
	/// </summary>
	private void SetupBarItems()
	{
		CreateJob().AddBar("IncomeChart", "Income", 0);

		CreateJob().AddComboBoxEdit(
			"IncomeChart",
			"IncomePeriodicity",
			"Periodicity",
			"Income",
			typeof(PeriodicityType),
			_Model,
			model => model.PeriodicityType,
			null);

		CreateJob().AddButton("IncomeChart", "IncomeRefresh", "Refresh", "Income", "Refresh.png", _IncomeChartBarItemClickHandler, null);
	}
}
