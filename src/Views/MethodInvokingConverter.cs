/*
 * Binding converter that calls a public parameterless method, named by the ConverterParameter
 * string, on the bound value and returns that method's result.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace Views
{
    public sealed class MethodInvokingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string propName = null;
            // A null value or a parameter that is not a string returns UnsetValue, which makes the
            // binding fall back to its FallbackValue or default.
            if (value == null || (propName = (parameter as string)) == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // The empty Type array restricts the lookup to the overload with no parameters; for
            // example, a parameter of "ToString" calls ToString().
            MethodInfo mi = value.GetType().GetMethod(propName,
                new Type[] { });
            if (mi == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return mi.Invoke(value, new object[] { });
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(this.GetType().Name + ".ConverBack is not supported");
        }
    }
}
