/*
 * Inverts boolean binding values in both directions and passes any non-boolean value through
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Views {
   public sealed class InverseBoolConverter : IValueConverter {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         if (value is bool) {
            return !System.Convert.ToBoolean(value);
         }
         return value;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         // Negation is its own inverse, so converting back reuses Convert.
         return Convert(value, targetType, parameter, culture);
      }
   }
}
