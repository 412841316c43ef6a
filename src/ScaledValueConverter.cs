using System;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// Converter from and to a string containing a value ending by a thousand, million or billion suffix
/// </summary>
public sealed class ScaledValueConverter : TypeConverter
{
    private string _NoneValue;

    /// <summary>
    /// A blank placeholder is rejected because blank input already maps to null on parsing.
    /// </summary>
    public ScaledValueConverter(string noneValue)
    {
        if (string.IsNullOrWhiteSpace(noneValue))
            throw new ArgumentNullException(ResourceStrings.Lookup(-467652613));

        _NoneValue = noneValue;
    }

    static readonly double _BillionValue = IntegerScaleExtensions.ToBillion(1);
    static readonly double _MillionValue = IntegerScaleExtensions.ToMillion(1);
    static readonly double _ThousandValue = IntegerScaleExtensions.ToThousand(1);
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        if (value == null)
            return null;

        if (!(value is string))
            throw GetConvertFromException(value);

        // Whitespace is trimmed before the checks, so the suffix test sees the real last
        // character.
        string acceptorString = value.ToString().Trim();
        if (string.IsNullOrWhiteSpace(acceptorString) || acceptorString == _NoneValue)
            return null;

        // Billion is tested before million and thousand; the first suffix that matches wins,
        // ignoring case.
        if (acceptorString.EndsWith(ResourceStrings.Lookup(-467502990), StringComparison.OrdinalIgnoreCase))
            return _ConvertFromScaledValue(culture, acceptorString, _BillionValue);

        if (acceptorString.EndsWith(ResourceStrings.Lookup(-467443940), StringComparison.OrdinalIgnoreCase))
            return _ConvertFromScaledValue(culture, acceptorString, _MillionValue);

        if (acceptorString.EndsWith(ResourceStrings.Lookup(-467652618), StringComparison.OrdinalIgnoreCase))
            return _ConvertFromScaledValue(culture, acceptorString, _ThousandValue);

        // Unsuffixed text goes to double.Parse, which throws on bad input, whereas bad suffixed
        // text returns null.
        return double.Parse(acceptorString, culture);
    }

    private static double? _ConvertFromScaledValue(CultureInfo culture, string acceptorString, double scale)
    {
        // Drops exactly one character, which assumes each suffix is one character long. Example:
        // "2.5" plus the million suffix gives 2.5 times the million scale.
        string txt = acceptorString.Substring(0, acceptorString.Length - 1);
        const NumberStyles style = NumberStyles.Number;
        if (double.TryParse(txt, style, culture, out double result))
            return result * scale;
        return null;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467652722));

        if (destinationType == typeof(string))
        {
            // A null or non-double value is written as the placeholder text.
            if(value != null && value is double)
            {
                var c = (double)value;
                return _GetString(culture, c);
            }
            return _NoneValue;
        }
        throw GetConvertToException(value, destinationType);
    }

    private static string _GetString(CultureInfo culture, double c)
    {
        // Values below the thousand scale, including all negatives, are printed unscaled and
        // without the culture argument.
        if (c >= _BillionValue)
            return (c / _BillionValue).ToString(ResourceStrings.Lookup(-467652731), culture) + ResourceStrings.Lookup(-467502990);
        else if (c >= _MillionValue)
            return (c / _MillionValue).ToString(ResourceStrings.Lookup(-467652731), culture) + ResourceStrings.Lookup(-467443940);
        else if (c >= _ThousandValue)
            return (c / _ThousandValue).ToString(ResourceStrings.Lookup(-467652731), culture) + ResourceStrings.Lookup(-467652618);
        else
            return c.ToString(ResourceStrings.Lookup(-467652720));
    }


    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        // Advertises string as the target, matching what ConvertTo produces.
        return destinationType == typeof(string);
    }
}
