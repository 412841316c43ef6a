/*
 * Hides an element when the bound value equals the converter parameter and shows it otherwise.
 * Only one-way binding is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Views
{
    public sealed class ValueToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {

                // Uses the value's own Equals, so differently typed values never match. For
                // example, an int 1 compared with the string "1" gives Visible.
                return value.Equals(parameter) ? Visibility.Collapsed : Visibility.Visible;
            }

            // value is null here, so the element is Collapsed only when the parameter is also
            // null.
            return parameter == value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("Not implemented");
        }
    }
}
