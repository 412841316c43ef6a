/*
 * Value converter and XAML markup extension that picks a brush by the sign of a number: green for
 * positive, red for negative, black for zero, gray for null. ProvideValue returns the instance
 * itself, so it can be used inline in a binding.
 */
using PortfolioManager.DatabaseModel;
using System;
using System.Windows.Data;
using System.Windows.Media;

public sealed class StatusColorConverter : System.Windows.Markup.MarkupExtension, IValueConverter {

    public StatusColorConverter() {
        this.PositiveValueColorBrush = new SolidColorBrush(Colors.Green);
        this.NegativeValueColorBrush = new SolidColorBrush(Colors.Red);
        this.ZeroValueColorBrush = new SolidColorBrush(Colors.Black);
        this.NullValueColorBrush = new SolidColorBrush(Colors.Gray);
    }

    #region IValueConverter 成員
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
        if (value == null) {
            return this.NullValueColorBrush;
        } else if (NumericTypeChecks.IsNumeric(value)) {
            Int32 val = NumericHelpers.Sign(value);

            if (val > 0)
                return this.PositiveValueColorBrush;
            else if (val < 0)
                return this.NegativeValueColorBrush;

            return this.ZeroValueColorBrush;
        } else
            return value;

    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
        // Conversion is one-way; any write back through a binding throws.
        throw new Exception("PriceColorBrushConverter.ConvertBack method is NOT implemented");
    }
    #endregion

    public override object ProvideValue(IServiceProvider serviceProvider) {
        return this;
    }

    private SolidColorBrush PositiveValueColorBrush { get; set; }
    private SolidColorBrush NegativeValueColorBrush { get; set; }
    private SolidColorBrush ZeroValueColorBrush { get; set; }
    private SolidColorBrush NullValueColorBrush { get; set; }
}
