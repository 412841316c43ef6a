/*
 * One-way converter from Visibility to bool: Visible gives true, while Hidden or Collapsed give
 * false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Views
{
    public sealed class VisibilityToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility)
            {
                return (Visibility)value == Visibility.Visible;
            }
            // Other values, including null, are returned unchanged.
            return value;
        }

        /// <summary>
        /// Always throws, so a two-way binding fails when it writes a value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception(ResourceStrings.Lookup(-467570185));
        }
    }
}
