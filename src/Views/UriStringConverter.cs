/*
 * Converts between strings and absolute Uri objects in WPF bindings. A string becomes a Uri only
 * when it parses as absolute and gives UnsetValue otherwise. Non-strings pass through unchanged,
 * and ConvertBack turns a Uri back into its AbsoluteUri text.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Views
{
    public sealed class UriStringConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                // Relative or malformed text cannot be converted; the binding then falls back to
                // its fallback or default value.
                System.Uri uri;
                if (System.Uri.TryCreate((string)value, System.UriKind.Absolute, out uri))
                {
                    return uri;
                }
                return DependencyProperty.UnsetValue;
            }
            // A null value or an existing Uri reaches this line and is returned as it is.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is System.Uri)
            {
                return ((System.Uri)value).AbsoluteUri;
            }
            return value;
        }
    }
}
