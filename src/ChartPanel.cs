/*
 * Wraps a ChartWindow for a host: series calls go straight to the window, while the legend and
 * smoothing flags are kept locally and only reach the window when Render runs. CreateSettings
 * exposes both flags through a registry whose setters write this private state.
 */
using System;
using System.Windows;
using PortfolioManager.ObjectSetting;
using PortfolioManager.TimeSeries;
using PortfolioManager.UI.Chart.Bar;
using Views;

public sealed class ChartPanel : ITimeSeriesSource, IChartHost
{
	private readonly ChartWindow _Chart;
	private bool _showLegend;
	private bool _antiAliasing;

	public ChartPanel()
	{
		_Chart = new ChartWindow();
	}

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
			return _showLegend;
		}
		private set
		{
			_showLegend = value;
		}
	}

	public bool GetAntiAliasing()
	{
		return _antiAliasing;
	}

	private void SetAntiAliasing(bool enabled)
	{
		_antiAliasing = enabled;
	}

	/// <summary>
	/// Despite its name, this adds the series to the wrapped window and returns the window's
	/// result.
	/// </summary>
	public Optional<ErrorResult> GetSeriesData(string name, ValueTimeSeries series)
	{
		return _Chart.AddSeries(name, series);
	}

	/// <summary>
	/// Removes the named series from the window rather than fetching it.
	/// </summary>
	public Optional<ErrorResult> GetSeries(string name)
	{
		return _Chart.RemoveSeries(name);
	}

	public Optional<ErrorResult> GetAllSeries()
	{
		return _Chart.ClearAllSeries();
	}

	/// <summary>
	/// The handle comes from the window's update suspension, and the caller decides when to dispose
	/// it.
	/// </summary>
	public IDisposable Subscribe()
	{
		return _Chart.SuspendUpdates();
	}

	public void Render()
	{
		// Flags changed through settings stay local until this runs, so Render must follow any
		// change for the window to show it.
		_Chart.ShowLegend = ShowLegend;
		_Chart.AntiAliasingEnabled = GetAntiAliasing();
	}

	public static IObjectSettings CreateSettings()
	{
		SettingsRegistry<ChartPanel> objectSettings = new SettingsRegistry<ChartPanel>();
		objectSettings.AddSetting("ShowLegend", "Wyświetlanie legendy", "Czy na ekranie powinna pojawiać się legenda", (ChartPanel a) => a.ShowLegend, delegate(ChartPanel a, bool b)
		{
			a.ShowLegend = b;
		}, true);
		objectSettings.AddSetting("AntiAliasingEnabled", "Włączenie wygładzania", "Czy wykres powinien być wygładzany podczas renderowania", (ChartPanel a) => a.GetAntiAliasing(), delegate(ChartPanel a, bool b)
		{
			a.SetAntiAliasing(b);
		}, false);
		return objectSettings;
	}

	public static ChartEngine CreateChartEngine()
	{
		return new EngineTypeLabel(BarChartEngineType.SciCharts);
	}
}
