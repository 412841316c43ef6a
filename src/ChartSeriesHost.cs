/*
 * Hosts a DevExpress bar chart whose series are kept by title in a dictionary that mirrors the
 * diagram's series collection, so every add and remove touches both. GetSeriesData binds a
 * ValueTimeSeries to a titled series and creates that series on first use, while GetSeries and
 * GetAllSeries remove series. OnIntervalChanged rescales the X axis through the shared date-time
 * scale options. The labels flag reaches a series when the series is created and again on each
 * Render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Printing;
using Range = DevExpress.Xpf.Charts.Range;
using PortfolioManager.ObjectSetting;
using PortfolioManager.TimeSeries;
using PortfolioManager.UI.Chart.Bar;
using PortfolioManager.Util.Binding;

public sealed class ChartSeriesHost : SimpleBindableObject, ITimeSeriesSource, IChartHost, IIntervalListener
{
    private readonly ChartControl chartControl;
    private readonly XYDiagram2D diagram;
    /// <summary>
    /// Shared with the X axis, so OnIntervalChanged rescales the axis by changing this object
    /// rather than replacing the axis.
    /// </summary>
    private readonly ManualDateTimeScaleOptions dateTimeScaleOptions;

    /// <summary>
    /// Holds the same series objects that are added to the diagram, keyed by title.
    /// </summary>
    private readonly Dictionary<string, BarSeries2DBase> series;

    private bool labelsVisible;

    public ChartSeriesHost()
    {
        this.series = new Dictionary<string, BarSeries2DBase>();

        this.dateTimeScaleOptions = new ManualDateTimeScaleOptions();

        this.diagram = new XYDiagram2D()
        {
            EnableAxisXNavigation = true // Enables panning, zooming via x-axis bar
        };

        this.chartControl = new ChartControl()
        {
            Diagram = this.diagram,
        };

        this.diagram.AxisX = new AxisX2D
        {
            Label = new AxisLabel()
            {
                Staggered = true // Labels are staggered in two rows
            },
            DateTimeScaleOptions = this.dateTimeScaleOptions,
        };

        // Explicit range objects are created so that the zero-level flag set below can be attached
        // to each one.
        this.diagram.AxisY = new AxisY2D
        {
            VisualRange = new Range(),
            WholeRange = new Range()
        };

        this.diagram.EnableAxisXNavigation = true;

        AxisY2D.SetAlwaysShowZeroLevel(this.diagram.AxisY.VisualRange, false); // Do not always show zero (0.0) value
        AxisY2D.SetAlwaysShowZeroLevel(this.diagram.AxisY.WholeRange, false); // Do not always show zero (0.0) value

        // Starts the axis on a day scale.
        this.OnIntervalChanged(QuoteInterval.Day);
    }

    /// <summary>
    /// Written only by the setter lambda in CreateSettings; existing series pick up a change only
    /// when Render runs.
    /// </summary>
    public bool SeriesLabelsVisible
    {
        get { return this.labelsVisible; }
        private set { this.labelsVisible = value; }
    }

    public System.Windows.UIElement Chart
    {
        get { return this.chartControl; }
    }

    /// <summary>
    /// Removes the series with this title from the diagram and from the dictionary. An unknown
    /// title yields an ErrorResult with the formatted message.
    /// </summary>
    public Optional<ErrorResult> GetSeries(string title)
    {
        if (this.series.ContainsKey(title))
        {
            var series = this.series[title];
            this.chartControl.Diagram.Series.Remove(series);
            this.series.Remove(title);

            return OptionFactory.GetSharedInstance();
        }

        return new ErrorResult(String.Format(PageStrings.ImpossibleToRemoveSeriesWithTheFollowingName, title));
    }

    /// <summary>
    /// Iterates over a ToList copy because entries are removed inside the loop. It returns at the
    /// first series the diagram refuses to remove: with three series where the second is refused,
    /// the first is gone and the second and third stay.
    /// </summary>
    public Optional<ErrorResult> GetAllSeries()
    {
        foreach (var seriesKvp in this.series.ToList())
            if (this.chartControl.Diagram.Series.Remove(seriesKvp.Value))
                this.series.Remove(seriesKvp.Key);

            else
                return new ErrorResult(
                    String.Format(PageStrings.ImpossibleToRemoveSeriesWithTheFollowingName, seriesKvp.Key));

        return OptionFactory.GetSharedInstance();
    }

    /// <summary>
    /// Counts the points before touching any series, so exactly 5000 points pass, while 5001
    /// returns an ErrorResult naming the count and leaves the chart unchanged.
    /// </summary>
    public Optional<ErrorResult> GetSeriesData(string title, ValueTimeSeries timeSeries)
    {
        var numOfPointsToBeRendered = timeSeries.Count();
        if (numOfPointsToBeRendered > 5000) return
            new ErrorResult(
            string.Format(PageStrings.TooManyPointsToBeRendered, numOfPointsToBeRendered));

        var series = this.GetOrCreateSeries(title);

        series.DataSource = timeSeries;
        // Binds by member name, so renaming DateTime or Value on the point type changes what the
        // chart reads.
        series.ArgumentDataMember = nameof(DataPoint<double>.DateTime);
        series.ValueDataMember = nameof(DataPoint<double>.Value);
        return OptionFactory.GetSharedInstance();
    }

    public IDisposable Subscribe()
    {
        return new ChartInitScope(this.chartControl);
    }

    /// <summary>
    /// On a title's first use, creates a side-by-side bar series with a date-time argument scale
    /// and the current labels flag. It registers that series in the dictionary and the diagram
    /// together, and later calls return the stored instance.
    /// </summary>
    private Series GetOrCreateSeries(string title)
    {
        if (!this.series.ContainsKey(title))
        {
            var series = new BarSideBySideSeries2D();
            series.ArgumentScaleType = ScaleType.DateTime;
            SetLabelsVisible(series, this.SeriesLabelsVisible);

            this.series.Add(title, series);
            this.chartControl.Diagram.Series.Add(series);

            return series;
        }

        return this.series[title];
    }

    /// <summary>
    /// Sets the measure unit and grid alignment to the same unit. Millisecond and Second fall into
    /// the Minute case, and any value outside the listed cases throws InvalidEnumException.
    /// </summary>
    public void OnIntervalChanged(QuoteInterval timeSeriesRange)
    {
        switch (timeSeriesRange)
        {
            case QuoteInterval.Millisecond:
            case QuoteInterval.Second:
            case QuoteInterval.Minute:
                this.dateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Minute;
                this.dateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Minute;
                break;

            case QuoteInterval.Hour:
                this.dateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Hour;
                this.dateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Hour;
                break;

            case QuoteInterval.Day:
                this.dateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Day;
                this.dateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Day;
                break;

            case QuoteInterval.Week:
                this.dateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Week;
                this.dateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Week;
                break;

            case QuoteInterval.Month:
                this.dateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Month;
                this.dateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Month;
                break;

            case QuoteInterval.Quarter:
                this.dateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Quarter;
                this.dateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Quarter;
                break;

            case QuoteInterval.Year:
                this.dateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Year;
                this.dateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Year;
                break;

            default:
                throw new InvalidEnumException(timeSeriesRange, nameof(timeSeriesRange));
        }
    }

    public void PrintPreview(System.Windows.Window window)
    {
        this.chartControl.ShowPrintPreview(window, PrintSizeMode.Stretch);
    }

    private void SetLabelsVisible(bool toVisible)
    {
        foreach (var series in this.series)
            SetLabelsVisible(series.Value, toVisible);
    }

    /// <summary>
    /// Creates the label on first use with overlapping labels hidden; later calls only toggle
    /// LabelsVisibility.
    /// </summary>
    private static void SetLabelsVisible(BarSeries2DBase series, bool toVisible)
    {
        if (series.Label == null)
        {
            series.Label = new SeriesLabel();
            series.Label.ResolveOverlappingMode = ResolveOverlappingMode.HideOverlapped; // Needed to have labels not intersecting
        }

        series.LabelsVisibility = toVisible;
    }

    /// <summary>
    /// Applies SeriesLabelsVisible to every series between BeginInit and EndInit, so the changes
    /// are made as one batch.
    /// </summary>
    public void Render()
    {
        this.chartControl.BeginInit();
        this.SetLabelsVisible(this.SeriesLabelsVisible);
        this.chartControl.EndInit();
    }

    /// <summary>
    /// Registers a single boolean setting bound to SeriesLabelsVisible through getter and setter
    /// lambdas, with false as its default.
    /// </summary>
    public static IObjectSettings CreateSettings()
    {
        var settings = new SettingsRegistry<ChartSeriesHost>();
        settings.AddSetting(ResourceStrings.Lookup(-467484528), "Show series labels", ResourceStrings.Lookup(-467484588), chart => chart.SeriesLabelsVisible, (chart, value) => chart.SeriesLabelsVisible = value, false);
        return settings;
    }
    public static ChartEngine CreateChartEngine()
    {
        return new EngineTypeLabel(BarChartEngineType.DXCharts);
    }
}
