using System.Windows;
using DevExpress.Xpf.Editors;
using Views;

namespace PortfolioManager.UI.PrintableControl
{
    /// <summary>
    /// Read-only text box that prints a percentage cell, formatted as the grid shows it, in the
    /// style the print layout gives it.
    /// </summary>
    public sealed class PercentTextEdit : TextEdit
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(PercentTextEdit), new FrameworkPropertyMetadata(null, OnValueChanged));

        public static readonly DependencyProperty TextEditStyleProperty =
            DependencyProperty.Register(nameof(TextEditStyle), typeof(Style), typeof(PercentTextEdit), new FrameworkPropertyMetadata(null, OnTextEditStyleChanged));

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Style TextEditStyle
        {
            get => (Style)GetValue(TextEditStyleProperty);
            set => SetValue(TextEditStyleProperty, value);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PercentTextEdit)d).Text = PercentBarView.FormatPercent(e.NewValue);
        }

        private static void OnTextEditStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PercentTextEdit)d).Style = (Style)e.NewValue;
        }
    }
}
