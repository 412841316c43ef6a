/*
 * Turns any enumerable binding value into its item count via EnumerableExtensions.CountItems and
 * passes every other value through unchanged.
 */
using System;
using System.Collections;
using System.Windows.Data;

namespace Views {

    public sealed class EnumerableValueConverter : IValueConverter {

        public Object Convert(Object value, Type type, Object parameter, System.Globalization.CultureInfo culture) {
            // A string is also enumerable, so it is counted rather than passed through.
            if (value is IEnumerable) return EnumerableExtensions.CountItems(value as IEnumerable);
            return value;
        }

        public Object ConvertBack(Object value, Type type, Object parameter, System.Globalization.CultureInfo culture) {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
