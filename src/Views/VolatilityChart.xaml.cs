/*
 * A WPF chart window that plots named time series as stacked columns on ChartSurface. A
 * label-keyed dictionary mirrors the chart's RenderableSeries collection, and adding, removing and
 * clearing change both so they stay in step. Each method reports success with the shared instance
 * from OptionFactory and failure with an ErrorResult. SuspendUpdates lets a caller batch several
 * changes before the chart redraws.
 */
namespace Views {
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using PortfolioManager.TimeSeries;
    using SciChart.Charting.Model.ChartData;
    using SciChart.Charting.Model.DataSeries;
    using SciChart.Charting.Visuals.Axes;
    using SciChart.Charting.Visuals.RenderableSeries;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Media.Media3D;
    using SC = SciChart;

    public sealed partial class ChartWindow : ObservableViewBase {
      #region Properties

      public static readonly DependencyProperty ShowLegendProperty = DependencyProperty.Register("ShowLegend", typeof(bool), typeof(ChartWindow), new PropertyMetadata(true));

      public bool ShowLegend {
        get { return (bool)GetValue(ShowLegendProperty); }
        set { SetValue(ShowLegendProperty, value); }
      }

      /// <summary>
      /// Defaults to true; each series added by AddSeries binds its AntiAliasing to this property,
      /// so changing it later affects every plotted series.
      /// </summary>
      public static readonly DependencyProperty AntiAliasingEnabledProperty = DependencyProperty.Register("AntiAliasingEnabled", typeof(bool), typeof(ChartWindow), new PropertyMetadata(true));

      public bool AntiAliasingEnabled {
        get { return (bool)GetValue(AntiAliasingEnabledProperty); }
        set { SetValue(AntiAliasingEnabledProperty, value); }
      }

      public static readonly DependencyProperty XAxisTitleProperty = DependencyProperty.Register("XAxisTitle", typeof(string), typeof(ChartWindow), new PropertyMetadata("Time"));

      public string XAxisTitle {
        get { return (string)GetValue(XAxisTitleProperty); }
        set { SetValue(XAxisTitleProperty, value); }
      }

      public static readonly DependencyProperty YAxisTitleProperty = DependencyProperty.Register("YAxisTitle", typeof(string), typeof(ChartWindow), new PropertyMetadata("Time"));

      public string YAxisTitle {
        get { return (string)GetValue(YAxisTitleProperty); }
        set { SetValue(YAxisTitleProperty, value); }
      }

      #endregion

      #region Constructors and Member Variables

      /// <summary>
      /// Keys are series labels; a label is checked here to reject duplicates in AddSeries and to
      /// find the chart series to detach in RemoveSeries.
      /// </summary>
      private readonly Dictionary<string, IRenderableSeries> mSeries = new Dictionary<string, IRenderableSeries>();

      /// <summary>
      /// Eight colours indexed by the current series count modulo eight, so the palette repeats
      /// from the ninth series and can also repeat after removals.
      /// </summary>
      private readonly Color[] mSeriesColors = new[] {
        Colors.LightGray, Colors.LightGreen, Colors.LightBlue, Colors.LightSalmon, Colors.LightYellow, Colors.MediumPurple, Colors.MediumVioletRed, Colors.RosyBrown
      };

      public ChartWindow() {
        InitializeComponent();
      }

      #endregion

      #region Public Method

      /// <summary>
      /// add a ValueTimeSeries to the plot
      /// </summary>
      public Optional<ErrorResult> AddSeries(string label, ValueTimeSeries vts) {
        if (!mSeries.ContainsKey(label)) {
          // Capacity is preset to the point count so that appending every point does not grow the
          // buffer repeatedly.
          var series = new XyDataSeries<DateTime, double>() {
            SeriesName = label,
            Capacity = vts.Count
          };
          foreach (var dp in vts) {
            series.Append(dp.DateTime, dp.Value);
          }
          // Stroke colour example: with 9 series already present, 9 % 8 = 1 selects LightGreen.
          var renderableSeries = new StackedColumnRenderableSeries() {
            DataSeries = series,
            Stroke = mSeriesColors[mSeries.Count % mSeriesColors.Length]
          };
          BindingHelper.BindProperty<ChartWindow, bool>(renderableSeries, BaseRenderableSeries.AntiAliasingProperty, this, x => x.AntiAliasingEnabled, null);
          // Dictionary and chart are updated together so later lookups by label find the same
          // object that is drawn.
          mSeries.Add(label, renderableSeries);
          ChartSurface.RenderableSeries.Add(renderableSeries);
          return OptionFactory.GetSharedInstance();
        } else {
          // A duplicate label leaves both the chart and the dictionary unchanged.
          return new ErrorResult("Data series already exists.  Remove first, or try another name");
        }
      }

      public Optional<ErrorResult> RemoveSeries(string label) {
        IRenderableSeries ser;
        // If the label is unknown, nothing is removed and an error is returned.
        if (mSeries.TryGetValue(label, out ser)) {
          ChartSurface.RenderableSeries.Remove(ser);
          mSeries.Remove(label);
          return OptionFactory.GetSharedInstance();
        }
        return new ErrorResult("Did not find series with that label, probably already removed.");
      }

      public Optional<ErrorResult> ClearAllSeries() {
        // Both collections are emptied so no stale labels block later AddSeries calls.
        ChartSurface.RenderableSeries.Clear();
        mSeries.Clear();
        return OptionFactory.GetSharedInstance();
      }

      /// <summary>
      /// The chart stays suspended until the returned object is disposed, so wrap batched calls in
      /// a using block.
      /// </summary>
      public IDisposable SuspendUpdates() {
        return new UpdateSuspender(ChartSurface);
      }

      #endregion
    }
  }
