// Stands in for the DevExpress.Xpf.Charts axis types: AxisX2D and AxisY2D with their label, range
// and date-time scale settings.
using System.Windows;

namespace DevExpress.Xpf.Charts
{
    public abstract class Axis2D : DependencyObject
    {
        public AxisLabel Label { get; set; }

        /// <summary>The range the axis shows now (null: the whole range).</summary>
        public Range VisualRange { get; set; }

        /// <summary>The full range the axis can be scrolled over (null: fit to the data).</summary>
        public Range WholeRange { get; set; }
    }

    public class AxisX2D : Axis2D
    {
        /// <summary>How date-time arguments are measured and gridded.</summary>
        public DateTimeScaleOptionsBase DateTimeScaleOptions { get; set; }
    }

    public class AxisY2D : Axis2D
    {
        /// <summary>Whether the range always takes in zero; set on a Range.</summary>
        public static readonly DependencyProperty AlwaysShowZeroLevelProperty =
            DependencyProperty.RegisterAttached("AlwaysShowZeroLevel", typeof(bool), typeof(AxisY2D), new PropertyMetadata(true));

        public static void SetAlwaysShowZeroLevel(Range range, bool value)
        {
            range.SetValue(AlwaysShowZeroLevelProperty, value);
        }

        public static bool GetAlwaysShowZeroLevel(Range range)
        {
            return (bool)range.GetValue(AlwaysShowZeroLevelProperty);
        }
    }

    public class AxisLabel : DependencyObject
    {
        /// <summary>Whether labels alternate between two rows so they do not overlap.</summary>
        public bool Staggered { get; set; }
    }

    /// <summary>An axis range; left empty, it fits the data.</summary>
    public class Range : DependencyObject
    {
    }

    public abstract class DateTimeScaleOptionsBase : DependencyObject
    {
    }

    /// <summary>Date-time scale with a unit and grid alignment chosen by the program.</summary>
    public class ManualDateTimeScaleOptions : DateTimeScaleOptionsBase
    {
        public DateTimeMeasureUnit MeasureUnit { get; set; } = DateTimeMeasureUnit.Day;

        public DateTimeGridAlignment GridAlignment { get; set; } = DateTimeGridAlignment.Day;
    }

    public enum DateTimeMeasureUnit
    {
        Millisecond,
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Quarter,
        Year
    }

    public enum DateTimeGridAlignment
    {
        Millisecond,
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Quarter,
        Year
    }

    public enum ScaleType
    {
        Auto,
        Qualitative,
        Numerical,
        DateTime
    }
}
