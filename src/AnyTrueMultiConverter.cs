using System;
using System.Globalization;
using System.Windows.Data;

public sealed class AnyTrueMultiConverter : IMultiValueConverter
{
    /// <summary>
    /// True if any value is a boolean true; non-bool entries such as unset binding values are
    /// ignored, and an empty array gives false.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        foreach (object o in values)
        {
            if (o is bool)
            {
                if ((bool)o)
                    return true;
            }
        }
        return false;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // Pushes the same value back to every source binding.
        object[] ret = new object[targetTypes.Length];
        ArrayHelper.Fill<object>(ret, value);
        return ret;
    }
}
