/*
 * A one-way WPF value converter that turns a JSON array or property token into a formatted count
 * of its children for display.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Views
{
    public sealed class JsonChildCountConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or non-JToken input throws instead of returning a fallback value.
            if (value == null)
            {
                throw new System.ArgumentNullException(ResourceStrings.Lookup(-467586737));
            }

            JToken token = value as JToken;
            if (token == null)
            {
                throw new System.Exception(ResourceStrings.Lookup(-467586726));
            }

            var tokenType = token.Type;
            switch (tokenType)
            {
                case JTokenType.Array:
                    // An array's children are its elements, e.g. [1,2,3] gives 3.
                    var childCount = token.Children().Count();
                    return string.Format(ResourceStrings.Lookup(-467444600), childCount);
                case JTokenType.Property:
                    // A property's first child is its value, so this counts that value's children,
                    // e.g. "a": [1,2] gives 2.
                    var valueCount = token.Children().FirstOrDefault().Children().Count();
                    return string.Format(ResourceStrings.Lookup(-467586690), valueCount);

            }

            // Objects, scalars and every other token type end up here.
            throw new System.Exception(ResourceStrings.Lookup(-467586808));
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException(GetType().Name + ResourceStrings.Lookup(-467586657));
        }
    }
}
