// Stands in for the DevExpress.Xpf.Charts series types the program builds (LineSeries2D,
// BarSideBySideSeries2D and their bases) and their SeriesLabel: each holds its data source,
// member names and label settings.
using System.Windows;

namespace DevExpress.Xpf.Charts
{
    public abstract class Series : DependencyObject
    {
        /// <summary>The points' source; ArgumentDataMember and ValueDataMember name the members
        /// read from each item.</summary>
        public object DataSource { get; set; }

        public string ArgumentDataMember { get; set; }

        public string ValueDataMember { get; set; }

        public ScaleType ArgumentScaleType { get; set; } = ScaleType.Auto;

        public SeriesLabel Label { get; set; }

        /// <summary>Whether each point's label is shown.</summary>
        public bool LabelsVisibility { get; set; }
    }

    public abstract class XYSeries : Series
    {
    }

    public abstract class XYSeries2D : XYSeries
    {
    }

    public class LineSeries2D : XYSeries2D
    {
        /// <summary>Whether a marker is drawn at each point.</summary>
        public bool MarkerVisible { get; set; } = true;
    }

    public abstract class BarSeries2DBase : XYSeries2D
    {
    }

    public class BarSideBySideSeries2D : BarSeries2DBase
    {
    }

    public class SeriesLabel : DependencyObject
    {
        public ResolveOverlappingMode ResolveOverlappingMode { get; set; } = ResolveOverlappingMode.None;
    }

    public enum ResolveOverlappingMode
    {
        None,
        Default,
        HideOverlapped,
        JustifyAroundPoint,
        JustifyAllAroundPoint
    }
}
