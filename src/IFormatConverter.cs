/*
 * Converts a value to a target type with a format provider; the Try form reports success through
 * its bool result.
 */
using System;

internal interface IFormatConverter
{
    object Convert(object value, Type targetType, IFormatProvider provider);
    bool TryConvert(object value, Type targetType, IFormatProvider provider, out object result);
}
