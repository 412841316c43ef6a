/*
 * A one-way WPF converter that calls a public parameterless method on the bound value, with the
 * method named by the converter parameter, and returns the child tokens of the first JToken that
 * the method yields.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace Views
{
    public sealed class MethodResultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string methodName = parameter as string;
            // A null value or a non-string parameter yields UnsetValue, as does a method name that
            // is not found below.
            if (value == null || methodName == null)
            {
                return DependencyProperty.UnsetValue;
            }

            MethodInfo method = value.GetType().GetMethod(methodName, new Type[0]);
            if (method == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // The result must be a non-empty sequence of JToken; otherwise the cast or First
            // throws.
            IEnumerable<JToken> result = (IEnumerable<JToken>)method.Invoke(value, new object[0]);
            return result.First().Children();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(GetType().Name + ResourceStrings.Lookup(-467586657));
        }
    }
}
