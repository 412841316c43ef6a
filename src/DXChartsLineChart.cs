using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Printing;
using Range = DevExpress.Xpf.Charts.Range;
using PortfolioManager.ObjectSetting;
using PortfolioManager.TimeSeries;
using PortfolioManager.UI.Chart.Line;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;
using PortfolioManager.Util.CodeDesign;
using PortfolioManager.UI.Util;

/// <summary>
/// Line chart that displays data using the Developer Express ChartControl from the DXCharts library
/// </summary>
public sealed class DXChartsLineChart : SimpleBindableObject, IHistoryLoader, IChartHost, IWindowOpener, IIntervalListener {
   private readonly ChartControl m_ChartControl;
   private readonly XYDiagram2D m_Diagram;
   private readonly Dictionary<string, LineSeries2D> m_SeriesNameToSeriesMap = new Dictionary<string, LineSeries2D>();
   private readonly ManualDateTimeScaleOptions m_ScaleOptions = new ManualDateTimeScaleOptions();

   /// <summary>
   /// Default constructor
   /// </summary>
   public DXChartsLineChart() {
      m_ChartControl = new ChartControl();

      m_Diagram = new XYDiagram2D { EnableAxisXNavigation = true };

      m_ChartControl.Diagram = m_Diagram;

      m_Diagram.AxisX = new AxisX2D();
      m_Diagram.AxisX.Label = new AxisLabel();
      m_Diagram.AxisX.Label.Staggered = true;
      m_Diagram.AxisX.DateTimeScaleOptions = m_ScaleOptions;
      m_Diagram.AxisY = new AxisY2D();
      m_Diagram.AxisY.VisualRange = new Range();
      m_Diagram.AxisY.WholeRange = new Range();
      m_Diagram.EnableAxisXNavigation = true;

      // Turning off the forced zero level lets the Y range fit the data, e.g. prices from 95 to
      // 105 are not stretched down to 0.
      AxisY2D.SetAlwaysShowZeroLevel(m_Diagram.AxisY.VisualRange, false);
      AxisY2D.SetAlwaysShowZeroLevel(m_Diagram.AxisY.WholeRange, false);

      // Default values
      OnIntervalChanged(QuoteInterval.Day);
   }

   /// <summary>
   /// Determines whether the names of the line series and values are visible.
   /// </summary>
   public bool SeriesLabelsVisible {
      get;
      private set;
   }

   /// <summary>
   /// Provides access to the UIElement that can be shown to the
   /// user that will enable the user to view the chart.
   /// </summary>
   public UIElement Chart {
      get {
         return m_ChartControl;
      }
   }

   /// <summary>
   /// Removes the series with the given name from the chart
   /// </summary>
   /// <param name="seriesName">name of series to remove</param>
   /// <returns>empty on success, otherwise the error</returns>
   public Optional<ErrorResult> LoadNamedSeries( string seriesName ) {
      if ( m_SeriesNameToSeriesMap.ContainsKey( seriesName ) ) {
         var seriesToRemove = m_SeriesNameToSeriesMap[ seriesName ];
         m_ChartControl.Diagram.Series.Remove( seriesToRemove );
         m_SeriesNameToSeriesMap.Remove( seriesName );

         return (Optional<ErrorResult>)OptionFactory.GetSharedInstance();
      } else {
         return (Optional<ErrorResult>)new ErrorResult( String.Format("Warning Could not remove line series with name: '{0}', not contained in chart", seriesName) );
      }
   }

   /// <summary>
   /// Removes all series from the chart
   /// </summary>
   /// <returns>empty on success, otherwise the error</returns>
   public Optional<ErrorResult> LoadAllSeries() {
      // ToList takes a snapshot so entries can be removed from the dictionary while looping
      // without breaking enumeration.
      foreach ( var nameSeriesPair in m_SeriesNameToSeriesMap.ToList() ) {
         // Stops at the first series the diagram does not hold, so series removed before it stay
         // removed and the rest stay mapped.
         if ( m_ChartControl.Diagram.Series.Remove( nameSeriesPair.Value ) ) {
            m_SeriesNameToSeriesMap.Remove( nameSeriesPair.Key );
         } else {
            return (Optional<ErrorResult>)new ErrorResult( String.Format("Warning Could not remove line series with name: '{0}', not contained in chart", nameSeriesPair.Key) );
         }
      }
      return (Optional<ErrorResult>)OptionFactory.GetSharedInstance();
   }
   /// <summary>
   /// Adds the given series to the chart with the given name
   /// </summary>
   /// <param name="seriesName">name of the series</param>
   /// <param name="timeSeries">time series to add</param>
   /// <returns/>
   public Optional<ErrorResult> LoadSeries( string seriesName, ValueTimeSeries timeSeries ) {

      var numberOfPoints = timeSeries.Count();
      // The limit is inclusive: 5000 points load, 5001 are rejected before any series is created.
      if ( numberOfPoints > 5000 ) {
         return (Optional<ErrorResult>)new ErrorResult(String.Format("Error: Failed to Add Points to chart: Too Many Points. Max Amount Supported: {0}", numberOfPoints));
      }

      // A new series is added to the diagram here, before its data source is set.
      var series = GetOrCreateSeriesByName(seriesName);
      series.DataSource = timeSeries;
      series.ArgumentDataMember = ResourceStrings.Lookup( -467433119 );
      series.ValueDataMember = ResourceStrings.Lookup( -467425675 );

      return (Optional<ErrorResult>)OptionFactory.GetSharedInstance();
   }

   /// <summary>
   /// Using Statement Capability to Disable UI updates within chart
   /// </summary>
   /// <returns/>
   public IDisposable BeginSeriesLoad() {
      // Dispose the returned scope to end the batched update, typically with a using block around
      // several LoadSeries calls.
      return new ChartInitScope( m_ChartControl );
   }

   /// <summary>
   /// Gets an existing series by the given name or creates a new one if no such series exists
   /// </summary>
   /// <param name="seriesName">name of the series to retrieve</param>
   /// <returns>the updated series</returns>
   private Series GetOrCreateSeriesByName( string seriesName ) {
      // A new series takes the current SeriesLabelsVisible value, so labels match series that were
      // already shown.
      if ( !m_SeriesNameToSeriesMap.ContainsKey( seriesName ) ) {
         var newSeries = new LineSeries2D();
         newSeries.ArgumentScaleType = DevExpress.Xpf.Charts.ScaleType.DateTime;
         SetChartDisplaysSeriesDescription( newSeries, SeriesLabelsVisible );
         m_SeriesNameToSeriesMap.Add( seriesName, newSeries );
         m_ChartControl.Diagram.Series.Add( newSeries );
         return newSeries;
      } else {
         return m_SeriesNameToSeriesMap[ seriesName ];
      }
   }
   /// <summary>
   /// Initializes / Updates the scale options according
   /// to the data cycle period.  The scale options 
   /// define the numerical meaning of a unit width on the charts
   /// </summary>
   /// <param name="resultingDataPeriod">date cycle period to set the scaling by</param>

   public void OnIntervalChanged( QuoteInterval resultingDataPeriod ) {
      switch ( resultingDataPeriod ) {
         case QuoteInterval.Millisecond:
         case QuoteInterval.Second:
         case QuoteInterval.Minute:
            m_ScaleOptions.MeasureUnit = DateTimeMeasureUnit.Minute;
            m_ScaleOptions.GridAlignment = DateTimeGridAlignment.Minute;
            break;
         case QuoteInterval.Hour:
            m_ScaleOptions.MeasureUnit = DateTimeMeasureUnit.Hour;
            m_ScaleOptions.GridAlignment = DateTimeGridAlignment.Hour;
            break;
         case QuoteInterval.Day:
            m_ScaleOptions.MeasureUnit = DateTimeMeasureUnit.Day;
            m_ScaleOptions.GridAlignment = DateTimeGridAlignment.Day;
            break;
         case QuoteInterval.Week:
            m_ScaleOptions.MeasureUnit = DateTimeMeasureUnit.Week;
            m_ScaleOptions.GridAlignment = DateTimeGridAlignment.Week;
            break;
         case QuoteInterval.Month:
            m_ScaleOptions.MeasureUnit = DateTimeMeasureUnit.Month;
            m_ScaleOptions.GridAlignment = DateTimeGridAlignment.Month;
            break;
         case QuoteInterval.Quarter:
            m_ScaleOptions.MeasureUnit = DateTimeMeasureUnit.Quarter;
            m_ScaleOptions.GridAlignment = DateTimeGridAlignment.Quarter;
            break;
         case QuoteInterval.Year:
            m_ScaleOptions.MeasureUnit = DateTimeMeasureUnit.Year;
            m_ScaleOptions.GridAlignment = DateTimeGridAlignment.Year;
            break;
         default:
            throw new InvalidEnumException( resultingDataPeriod, "Unknown Enum Type" );
      }
   }
   /// <summary>
   /// Shows the Developer Express printing preview with the provided Window as parent
   ///
   /// Developer Express documentation for DXChart to print
   /// https://documentation.devexpress.com/CoreLibraries/9864/WPF-Charts/Chart-Document-Loading-and-Printing/Chart-Printing
   /// </summary>
   /// <param name="parentWindow">Window to set parent</param>

   public void ShowWindow( System.Windows.Window parentWindow ) {
      // Print preview opens proportionally zoomed and is owned by parentWindow.
      if ( m_ChartControl != null ) {
         m_ChartControl.ShowPrintPreview( parentWindow, PrintSizeMode.ProportionalZoom );
      }
   }

   /// <summary>
   /// Sets whether the descripion of each series is visible
   /// </summary>
   /// <param name="seriesLabelsVisible"></param>
   private void SetChartSeriesDisplaysSeriesDescription( bool seriesLabelsVisible ) {
      // Pairs each series with the same flag, so every mapped series gets identical label
      // visibility.
      var invalidatedTuples =
          m_SeriesNameToSeriesMap
              .Select( ( seriesNameToSeriesInstancePair ) => {
                 return new TupleLocal<LineSeries2D, bool>( seriesNameToSeriesInstancePair.Value,
                                                       seriesLabelsVisible );
              } );
      foreach ( var lineSeriesValueToShowDescriptionPair in invalidatedTuples ) {
         SetChartDisplaysSeriesDescription( lineSeriesValueToShowDescriptionPair.Entry1,
                                              lineSeriesValueToShowDescriptionPair.Entry2 );
      }
   }

   /// <summary>
   /// Sets whether the descripion of a single series is visible
   /// </summary>
   /// <param name="lineSeriesInstance">affected series</param>
   /// <param name="showSeriesDescriptionInfo">flag for whether the series label is visible</param>
   private static void SetChartDisplaysSeriesDescription( LineSeries2D lineSeriesInstance,
                                                          bool showSeriesDescriptionInfo ) {
      // The label and hidden markers are set up only once per series; later calls change just
      // LabelsVisibility.
      if ( lineSeriesInstance.Label == null ) {
         lineSeriesInstance.Label = new SeriesLabel();
         // Overlapping labels are hidden rather than drawn on top of each other when points are
         // dense.
         lineSeriesInstance.Label.ResolveOverlappingMode = DevExpress.Xpf.Charts.ResolveOverlappingMode.HideOverlapped;
         lineSeriesInstance.MarkerVisible = false;
      }
      lineSeriesInstance.LabelsVisibility = showSeriesDescriptionInfo;
   }

   /// <summary>
   /// Applies the label visibility to all series while the chart is in initialization mode
   /// </summary>

   public void Render() {
      // BeginInit and EndInit batch the label changes into one update instead of one per series.
      m_ChartControl.BeginInit();

      // Display Label Values Under Each Data Point
      SetChartSeriesDisplaysSeriesDescription( SeriesLabelsVisible );

      m_ChartControl.EndInit();
   }

   #region LineChartEngine Caching
   /// <summary>
   /// Object Settings for Line Chart
   /// </summary>
   /// <returns></returns>
   public static IObjectSettings CreateObjectSettings() {

      var builder = new SettingsRegistry<DXChartsLineChart>();

      builder.AddSetting( "SeriesLabelsVisible", // SettingName
                          ResourceStrings.Lookup( -467484486 ),
                          ResourceStrings.Lookup( -467484588 ),
                          r => r.SeriesLabelsVisible,       // Getter
                          ( r, value ) => r.SeriesLabelsVisible = value,  // Setter
                          false );

      return builder;

   }

   /// <summary>
   /// Chart engine descriptor for the DXCharts line chart
   /// </summary>
   /// <returns></returns>
   public static ChartEngine CreateChartEngine() {
      return new LineChartEngineDescriptor( LineChartEngineType.DXCharts );
   }

   #endregion
}
