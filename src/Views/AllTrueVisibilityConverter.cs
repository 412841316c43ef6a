/*
 * Combines several bound values into one Visibility for a WPF multi-binding, giving Visible unless
 * some bound bool is false.
 */
using System;
using System.Linq;

namespace Views {
    public sealed class AllTrueVisibilityConverter : System.Windows.Data.IMultiValueConverter {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            bool visible = true;
            foreach (var item in values) {
                // Items that are not bool, such as null or unset values, are skipped, so an empty
                // array or one with no bools gives Visible.
                if (item is bool) {
                    visible &= (bool)item;
                }
            }
            return visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new Exception("Conversion from Visibility to Boolean is not supported here");
        }
    }
}
