/*
 * Adapts a stock chart view for hosting and series loading. The load methods forward to the chart
 * to add, remove or clear series, and BeginSeriesLoad returns the chart's update suspension
 * handle, which is disposed when loading ends. Legend and anti-aliasing flags are held locally and
 * reach the chart only when Render copies them. CreateSettings registers both flags, with defaults
 * true and false, through getter and setter lambdas. These lambdas are how the private setters are
 * reached.
 */
using System;
using System.Windows;
using PortfolioManager.ObjectSetting;
using PortfolioManager.TimeSeries;
using PortfolioManager.UI.Chart.Line;
using Views;

public sealed class LineChartViewModel : IHistoryLoader, IChartHost
{
	#region Private Members

	private readonly StockChartView _Chart;

	private bool _ShowLegend;
	private bool _AntiAliasingEnabled;
	#endregion Private Members

	#region Constructors

	public LineChartViewModel()
	{
		_Chart = new StockChartView();
	}

	#endregion Constructors

	#region Public Accessors

	#region Properties

	public UIElement Chart
	{
		get
		{
			return _Chart;
		}
	}

	public bool ShowLegend
	{
		get
		{
			return _ShowLegend;
		}

		private set
		{
			_ShowLegend = value;
		}
	}

	public bool GetAntiAliasingEnabled()
	{
		return _AntiAliasingEnabled;
	}

	#endregion Properties

	#region Methods

	private void SetAntiAliasingEnabled(bool v)
	{
		_AntiAliasingEnabled = v;
	}

	public Optional<ErrorResult> LoadSeries(string v, ValueTimeSeries valueTimeSeries)
	{
		return _Chart.AddSeries(v, valueTimeSeries);
	}

	public Optional<ErrorResult> LoadNamedSeries(string seriesName)
	{
		// Removes the series with this name from the chart and returns the chart's optional error.
		return _Chart.RemoveSeries(seriesName);
	}

	public Optional<ErrorResult> LoadAllSeries()
	{
		// Clears every series from the chart.
		return _Chart.ClearSeries();
	}

	public IDisposable BeginSeriesLoad()
	{
		return _Chart.SuspendUpdates();
	}

	public void Render()
	{
		// Until Render runs, changed settings stay in these fields and the chart keeps its
		// previous flags.
		_Chart.ShowLegend = ShowLegend;
		_Chart.AntiAliasingEnabled = GetAntiAliasingEnabled();
	}

	public static IObjectSettings CreateSettings()
	{
		SettingsRegistry<LineChartViewModel> settings = new SettingsRegistry<LineChartViewModel>();
		settings.AddSetting(ResourceStrings.Lookup(-467484401), ResourceStrings.Lookup(-467484398), ResourceStrings.Lookup(-467484671),
			chart => chart.ShowLegend,
			(chart, value) => chart.ShowLegend = value,
			true);
		settings.AddSetting(ResourceStrings.Lookup(-467484358), ResourceStrings.Lookup(-467482941), ResourceStrings.Lookup(-467484650),
			chart => chart.GetAntiAliasingEnabled(),
			(chart, value) => chart.SetAntiAliasingEnabled(value),
			false);
		return settings;
	}

	public static ChartEngine CreateChartEngine()
	{
		return new LineChartEngineDescriptor(LineChartEngineType.SciCharts);
	}

	#endregion Methods

	#endregion Public Accessors
}
