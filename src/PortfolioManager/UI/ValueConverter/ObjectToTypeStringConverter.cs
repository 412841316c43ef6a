/*
 * Converts any bound object to the short name of its runtime type, without namespace, and null to
 * an empty string; ConvertBack throws, so only one-way bindings work.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace PortfolioManager.UI.ValueConverter
{
    public class ObjectToTypeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value == null) ? string.Empty : value.GetType().Name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("ConvertBack not supported by this converter.");
        }
    }
}
