/*
 * Binding converter between numbers and GridLength. Numbers become fixed pixel lengths, and a
 * GridLength converts back to its numeric Value. Anything else passes through unchanged in either
 * direction.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Views
{
    public sealed class GridLengthConverter : global::System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            if (NumericTypeChecks.IsNumeric(value))
            {
                // Any numeric type the check accepts is converted to a double for the pixel length.
                return new global::System.Windows.GridLength(global::System.Convert.ToDouble(value, culture));
            }
            // Values the numeric check rejects, including an existing GridLength, are returned as
            // they are.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // Only Value is returned, so the unit is dropped. For example, a 2* star length
            // converts back to 2.0, the same as a 2-pixel length.
            if (value is global::System.Windows.GridLength)
            {
                return ((global::System.Windows.GridLength)value).Value;
            }
            return value;
        }
    }
}
