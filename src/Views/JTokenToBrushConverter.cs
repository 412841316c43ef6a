/*
 * Value converter that picks a brush from the JSON type of a Newtonsoft JValue, for one-way
 * bindings. Strings, numbers and booleans map to brushes parsed from resource strings, and JSON
 * null maps to OrangeRed.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Views
{
    public sealed class JTokenToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A C# null throws here, whereas a JValue holding JSON null reaches the Null case
            // below.
            if (value == null)
            {
                throw new ArgumentNullException(ResourceStrings.Lookup(-467585400));
            }

            var jValue = value as JValue;
            // Containers such as JObject or JArray are not JValue, so they throw here.
            if (jValue == null)
            {
                throw new Exception(ResourceStrings.Lookup(-467586726));
            }

            switch (jValue.Type)
            {
                case JTokenType.String:
                    return new BrushConverter().ConvertFrom(ResourceStrings.Lookup(-467586756));
                case JTokenType.Integer:
                case JTokenType.Float:
                    return new BrushConverter().ConvertFrom(ResourceStrings.Lookup(-467585330));
                case JTokenType.Boolean:
                    return new BrushConverter().ConvertFrom(ResourceStrings.Lookup(-467585320));
                case JTokenType.Null:
                    return new SolidColorBrush(Colors.OrangeRed);
                // For example, a Date or Guid JValue comes back unchanged rather than as a brush.
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no reverse mapping, so this throws on every call.
            throw new NotSupportedException(GetType().Name + ResourceStrings.Lookup(-467586657));
        }
    }
}
