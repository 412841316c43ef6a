/*
 * Maps a bool to WPF visibility in reverse (false shows the element, true hides it) for one-way
 * bindings only, and passes any non-bool value through unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public sealed class BoolToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is bool result)
        {
            if (!System.Convert.ToBoolean(value))
            {
                return Visibility.Visible;
            }

            // A true value collapses unless the parameter is the bool false, which gives Hidden so
            // the element keeps its layout space.
            if (!(parameter is bool) || (bool)parameter)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Hidden;
        }

        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new Exception(ResourceStrings.Lookup(-467570185));
    }
}
