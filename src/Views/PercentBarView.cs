using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Views
{
    /// <summary>
    /// Grid cell for a percentage (profitable, profit/loss, ...): the value as a percent, on the
    /// background brush the cell's flash element supplies.
    /// </summary>
    public sealed class PercentBarView : TextBlock
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(PercentBarView), new PropertyMetadata(null, OnValueChanged));

        public static readonly DependencyProperty BackgroundBrushProperty =
            DependencyProperty.Register(nameof(BackgroundBrush), typeof(Brush), typeof(PercentBarView), new PropertyMetadata(null, OnBackgroundBrushChanged));

        public PercentBarView()
        {
            TextAlignment = TextAlignment.Right;
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Brush BackgroundBrush
        {
            get => (Brush)GetValue(BackgroundBrushProperty);
            set => SetValue(BackgroundBrushProperty, value);
        }

        /// <summary>
        /// The value is a fraction (0.25 shows as 25.00 %); a value that is not a number shows as
        /// its own text, and null as an empty cell.
        /// </summary>
        internal static string FormatPercent(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is IConvertible && !(value is string) && !(value is bool))
            {
                return string.Format("{0:P2}", Convert.ToDecimal(value));
            }
            return value.ToString();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PercentBarView)d).Text = FormatPercent(e.NewValue);
        }

        private static void OnBackgroundBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PercentBarView)d).Background = (Brush)e.NewValue;
        }
    }
}
