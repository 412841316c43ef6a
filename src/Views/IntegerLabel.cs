using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Views
{
    /// <summary>
    /// Grid cell that shows a whole number (a count of trades, days held, ...) with the group
    /// separator, on the background brush the cell's flash element supplies.
    /// </summary>
    public sealed class IntegerLabel : TextBlock
    {
        public static readonly DependencyProperty IntegerValueProperty =
            DependencyProperty.Register(nameof(IntegerValue), typeof(object), typeof(IntegerLabel), new PropertyMetadata(null, OnIntegerValueChanged));

        public static readonly DependencyProperty BackgroundBrushProperty =
            DependencyProperty.Register(nameof(BackgroundBrush), typeof(Brush), typeof(IntegerLabel), new PropertyMetadata(null, OnBackgroundBrushChanged));

        public IntegerLabel()
        {
            TextAlignment = TextAlignment.Right;
        }

        public object IntegerValue
        {
            get => GetValue(IntegerValueProperty);
            set => SetValue(IntegerValueProperty, value);
        }

        public Brush BackgroundBrush
        {
            get => (Brush)GetValue(BackgroundBrushProperty);
            set => SetValue(BackgroundBrushProperty, value);
        }

        /// <summary>
        /// A null value leaves the cell empty.
        /// </summary>
        private static void OnIntegerValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((IntegerLabel)d).Text = e.NewValue == null ? string.Empty : string.Format("{0:N0}", e.NewValue);
        }

        private static void OnBackgroundBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((IntegerLabel)d).Background = (Brush)e.NewValue;
        }
    }
}
