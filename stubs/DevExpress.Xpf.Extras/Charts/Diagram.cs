// Stands in for DevExpress.Xpf.Charts.Diagram and XYDiagram2D: the chart area that holds the
// series and, for the XY diagram, the two axes.
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Xpf.Charts
{
    public abstract class Diagram : DependencyObject
    {
        /// <summary>The series shown in this diagram.</summary>
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
    }

    public class XYDiagram2D : Diagram
    {
        /// <summary>Whether the user may scroll and zoom along the X axis.</summary>
        public bool EnableAxisXNavigation { get; set; }

        public AxisX2D AxisX { get; set; }

        public AxisY2D AxisY { get; set; }
    }
}
