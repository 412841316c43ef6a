/*
 * Value converter that returns its input unchanged both ways, with one shared Instance for
 * bindings that need a converter but no conversion.
 */
using System;
using System.Globalization;
using System.Windows.Data;

public sealed class PassThroughConverter : IValueConverter
{
    public static readonly PassThroughConverter Instance;

    static PassThroughConverter() {
        Instance = new PassThroughConverter();
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => 
        value;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => 
        value;
}
