using System;
using System.Globalization;
using System.Windows.Data;

namespace Views
{
    /// <summary>
    /// Represents a <see cref="IValueConverter"/> that returns a given object's type, or false when the object is null.
    /// </summary>
    public sealed class ObjectTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null yields a boxed false rather than a Type, so bindings using this converter must
            // accept either a Type or a bool.
            return value != null ? (object)value.GetType() : false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter; any write-back throws.
            throw new Exception("Not supported.");
        }
    }
}
