// Stands in for SciChart.Charting.Visuals.Axes (AxisBase, DateTimeAxis, NumericAxis): chart axes
// that hold their title and draw nothing.
using System.Windows;

namespace SciChart.Charting.Visuals.Axes
{
    public abstract class AxisBase : FrameworkElement
    {
        public static readonly DependencyProperty AxisTitleProperty =
            DependencyProperty.Register(nameof(AxisTitle), typeof(string), typeof(AxisBase));

        public string AxisTitle
        {
            get { return (string)GetValue(AxisTitleProperty); }
            set { SetValue(AxisTitleProperty, value); }
        }
    }

    /// <summary>An axis of DateTime values.</summary>
    public class DateTimeAxis : AxisBase
    {
    }

    /// <summary>An axis of numeric values.</summary>
    public class NumericAxis : AxisBase
    {
    }
}
