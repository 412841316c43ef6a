/*
 * Shows named value time series as coloured lines on a chart surface. AddSeries copies each
 * series' points into a date-value data series and wraps it in a line series. The line takes a
 * palette colour and has its anti-aliasing bound to this view. The line is recorded both in a name
 * map and in the surface's series collection. RemoveSeries and ClearSeries keep that map and the
 * surface in step. A duplicate or unknown name returns an error result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using PortfolioManager.TimeSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;

namespace Views
{
    public sealed partial class StockChartView : ObservableViewBase {
        #region ShowLegend Property

        /// <summary>
        /// Both ShowLegend and AntiAliasingEnabled default to true.
        /// </summary>
        public static readonly DependencyProperty ShowLegendProperty =
            DependencyProperty.Register("ShowLegend", typeof (bool), typeof (StockChartView), new PropertyMetadata(true));

        public bool ShowLegend {
            get { return (bool)this.GetValue(ShowLegendProperty); }
            set { this.SetValue(ShowLegendProperty, value); }
        }
        #endregion

        #region AntiAliasingEnabled Property

        public static readonly DependencyProperty AntiAliasingEnabledProperty =
            DependencyProperty.Register("AntiAliasingEnabled",
                typeof (bool), typeof (StockChartView), new PropertyMetadata(true));

        public bool AntiAliasingEnabled {
            get { return (bool)this.GetValue(AntiAliasingEnabledProperty); }
            set { this.SetValue(AntiAliasingEnabledProperty, value); }
        }
        #endregion

        /// <summary>
        /// Keeps series names unique and lets RemoveSeries find the exact instance to detach from
        /// the surface.
        /// </summary>
        private readonly Dictionary<string, IRenderableSeries> seriesMap = new Dictionary<string, IRenderableSeries>();

        /// <summary>
        /// Colours are picked by series count modulo the eight entries, so the ninth series reuses
        /// LightGray.
        /// </summary>
        private readonly Color[] colorList = new Color[] {
            Colors.LightGray,
            Colors.LightGreen,
            Colors.LightBlue,
            Colors.LightSalmon,
            Colors.LightYellow,
            Colors.MediumPurple,
            Colors.MediumVioletRed,
            Colors.RosyBrown,
        };
        
        public StockChartView() {
            this.InitializeComponent();
        }

        public Optional<ErrorResult> AddSeries(string name, ValueTimeSeries dataPoints) {
            if (!this.seriesMap.ContainsKey(name)) {
                // The data series is sized to the incoming point count before points are appended.
                var dataSeries = new XyDataSeries<DateTime, double> { SeriesName = name, Capacity = dataPoints.Count };
                var fifoPoint = default(DataPoint<double>);
                // Points are appended in the order the time series enumerates them.
                foreach (DataPoint<double> pt in dataPoints) {
                    fifoPoint = pt;
                    dataSeries.Append(fifoPoint.DateTime, fifoPoint.Value);
                }

                // The colour index is the count before this series is added; with three series
                // already present, the new line gets LightSalmon.
                var lineSeries = new FastLineRenderableSeries {
                    DataSeries = dataSeries,
                    Stroke = this.colorList[this.seriesMap.Count % this.colorList.Length],
                };

                // Ties the line's AntiAliasing property to this view's AntiAliasingEnabled, so one
                // flag governs every line.
                BindingHelper.BindProperty<StockChartView, bool>(lineSeries, BaseRenderableSeries.AntiAliasingProperty, this, view => view.AntiAliasingEnabled, null);

                // The map and the surface must receive the same instance, because removal looks it
                // up by name.
                this.seriesMap.Add(name, lineSeries);
                this.chartSurface.RenderableSeries.Add(lineSeries);

                return OptionFactory.GetSharedInstance();
            }
            // A name already in use leaves the chart untouched.
            return new ErrorResult("Failue");
        }

        public Optional<ErrorResult> RemoveSeries(string name) {
            IRenderableSeries renderableSeries;
            // An unknown name returns an error without touching the surface.
            if (this.seriesMap.TryGetValue(name, out renderableSeries)) {
                this.chartSurface.RenderableSeries.Remove(renderableSeries);
                this.seriesMap.Remove(name);
                return OptionFactory.GetSharedInstance();
            }
            return new ErrorResult("Failue");
        }

        /// <summary>
        /// Emptying the map resets the palette, so the next series starts at LightGray.
        /// </summary>
        public Optional<ErrorResult> ClearSeries() {
            this.chartSurface.RenderableSeries.Clear();
            this.seriesMap.Clear();
            return OptionFactory.GetSharedInstance();
        }

        /// <summary>
        /// Callers dispose the returned scope when their batch of changes ends.
        /// </summary>
        public IDisposable SuspendUpdates() {
            var suspender = new ChartUpdateScope(this.chartSurface);
            return suspender;
        }
    }
}
