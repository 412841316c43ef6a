/*
 * Turns a Json.NET JValue into a value for display in WPF bindings. String tokens are formatted
 * through a resource format string, JSON null tokens become a fixed resource text, and every other
 * token type is returned unchanged. Conversion runs one way only.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Views {
    public sealed class JValueConverter : System.Windows.Data.IValueConverter {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A C# null is rejected here, but a JValue holding JSON null is a real object and
            // reaches the Null case below.
            if (object.ReferenceEquals(objA: value, objB: null)) {
                throw new ArgumentNullException(paramName: global::ResourceStrings.Lookup(-467585302));
            }

            JValue jsonValue = value as JValue;
            // Tokens that are not JValue, such as objects or arrays, throw.
            if (jsonValue == null) {
                throw new Exception(message: global::ResourceStrings.Lookup(-467586726));
            }

            switch (jsonValue.Type) {
                case JTokenType.String:
                    return string.Format(format: global::ResourceStrings.Lookup(-467585311), arg0: jsonValue.Value);
                case JTokenType.Null:
                    return global::ResourceStrings.Lookup(-467585283);
            }

            // Numbers, booleans, dates and similar tokens come back as the original JValue, not
            // unwrapped.
            return value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Always throws, so any binding using this converter must be one-way.
            throw new NotSupportedException(message: GetType().Name + global::ResourceStrings.Lookup(-467586657));
        }
    }
}
