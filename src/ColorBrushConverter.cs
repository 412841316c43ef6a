/*
 * Converts a SolidColorBrush to its Color in Convert and wraps a Color in a new SolidColorBrush in
 * ConvertBack; any other value, null included, is returned unchanged, and targetType, parameter
 * and culture are ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

public sealed class ColorBrushConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is SolidColorBrush)
        {
            return ((SolidColorBrush)value).Color;
        }
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is Color)
        {
            return new SolidColorBrush((Color)value);
        }
        return value;
    }
}
