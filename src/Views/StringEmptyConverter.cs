/*
 * Converts a string to true when it is empty or whitespace, and to false otherwise. Any non-string
 * value, including null, is returned unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Views
{
    public sealed class StringEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                return string.IsNullOrWhiteSpace(value as string);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported, because converting back always throws.
            throw new Exception(@"Invalid two way binding");
        }
    }
}
