/*
 * Builds the prototype object for numbers in the formula engine and installs its methods as
 * DelegateFunction properties. Create links the prototype to the object prototype, stores
 * primitive value 0 and adds the constructor property; RegisterMembers then adds six methods. Most
 * handlers check that the this value is a double or a DoubleOps, read the number and return text,
 * sharing NumberToPlainString and the radix helpers. Property names, format strings and fixed
 * texts all come from ResourceStrings.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed partial class NumberPrototype : DoubleOps
{
    public static NumberPrototype Create(Context context, NumberConstructor constructor)
    {
        NumberPrototype prototype = new NumberPrototype(context);
        prototype.SetPrototype(context.GetObjectConstructor().GetPrototypeObject());
        prototype.SetPrimitiveValue((FormulaValue)0d);
        prototype.SetExtensible(true);
        prototype.FastAddProperty(ResourceStrings.Lookup(-467440584), (FormulaValue)constructor, true, false, true);
        return prototype;
    }

    public void RegisterMembers()
    {
        FastAddProperty(ResourceStrings.Lookup(-467440599),
            (FormulaValue)new DelegateFunction(GetContext(),
                new Func<FormulaValue, FormulaValue[], FormulaValue>(ToStringFunction)), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467440178),
            (FormulaValue)new DelegateFunction(GetContext(),
                new Func<FormulaValue, FormulaValue[], FormulaValue>(ToLocaleStringFunction)), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467442766),
            (FormulaValue)new DelegateFunction(GetContext(),
                new Func<FormulaValue, FormulaValue[], FormulaValue>(ValueOfFunction)), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467447163),
            (FormulaValue)new DelegateFunction(GetContext(),
                new Func<FormulaValue, FormulaValue[], FormulaValue>(ToFixedFunction), 1), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467447145),
            (FormulaValue)new DelegateFunction(GetContext(),
                new Func<FormulaValue, FormulaValue[], FormulaValue>(ToExponentialFunction)), true, false, true);
        // If the first argument is the very StoreDefaults.DefaultSortOrder object, ToText of the
        // number is returned. Otherwise precision is read, and NaN and infinities return text
        // before the range check. Precision outside 1 to 21 raises a range error.
        FastAddProperty(ResourceStrings.Lookup(-467447109),
            (FormulaValue)new DelegateFunction(GetContext(),
                new Func<FormulaValue, FormulaValue[], FormulaValue>((thisValue, args) =>
                {
                    if (!thisValue.IsDouble() && !thisValue.Is<DoubleOps>())
                    {
                        throw new ErrorDetailException(GetContext().GetTypeError());
                    }

                    double number = FormulaTypeConversion.ToDouble(thisValue);
                    if (ReferenceEquals(FormulaArguments.GetItem(args, 0), StoreDefaults.DefaultSortOrder))
                    {
                        return (FormulaValue)FormulaTypeConversion.ToText((FormulaValue)number);
                    }

                    double precision = FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(args, 0));
                    if (double.IsInfinity(number) || double.IsNaN(number))
                    {
                        return (FormulaValue)FormulaTypeConversion.ToText((FormulaValue)number);
                    }

                    if (precision < 1d || precision > 21d)
                    {
                        throw new ErrorDetailException(GetContext().GetRangeError(), ResourceStrings.Lookup(-467447249));
                    }

                    string text = number.ToString(ResourceStrings.Lookup(-467446844), CultureInfo.InvariantCulture);
                    // The index of the first '.' or 'e' counts the integer digits, or the whole
                    // length is used when neither occurs. Precision minus that count, raised to at
                    // least 1, becomes the suffix of the final format. For text '123.45' and
                    // precision 5 the suffix is 2; with precision 2 it falls to -1 and becomes 1.
                    int integerDigits = text.IndexOfAny(new char[] { '.', 'e' });
                    integerDigits = integerDigits == -1 ? text.Length : integerDigits;
                    precision -= integerDigits;
                    precision = precision < 1d ? 1d : precision;
                    return (FormulaValue)number.ToString(ResourceStrings.Lookup(-467447296) + precision,
                        CultureInfo.InvariantCulture);
                })), true, false, true);
    }

    private FormulaValue ToLocaleStringFunction(FormulaValue thisValue, FormulaValue[] args)
    {
        // NaN and zero return fixed looked-up texts. A negative number gets a looked-up prefix and
        // is formatted again as its absolute value.
        if (!thisValue.IsDouble() && !thisValue.Is<DoubleOps>())
        {
            throw new ErrorDetailException(GetContext().GetTypeError());
        }

        double number = FormulaTypeConversion.ToDouble(thisValue);
        if (double.IsNaN(number))
        {
            return (FormulaValue)ResourceStrings.Lookup(-467444804);
        }

        if (number.Equals(0d))
        {
            return (FormulaValue)ResourceStrings.Lookup(-467442431);
        }

        if (number < 0d)
        {
            return (FormulaValue)(ResourceStrings.Lookup(-467442407) + ToLocaleStringFunction((FormulaValue)(-number), args));
        }

        if (double.IsPositiveInfinity(number) || number >= double.MaxValue)
        {
            return (FormulaValue)ResourceStrings.Lookup(-467444918);
        }

        if (double.IsNegativeInfinity(number) || number <= double.MinValue)
        {
            return (FormulaValue)ResourceStrings.Lookup(-467447223);
        }

        // Uses the context's culture, unlike the other handlers here, which format with the
        // invariant culture.
        return (FormulaValue)number.ToString(ResourceStrings.Lookup(-467442415), GetContext().GetCulture());
    }

    private FormulaValue ValueOfFunction(FormulaValue thisValue, FormulaValue[] args)
    {
        // A raw double is returned as is. Anything else must cast to DoubleOps, with
        // ThrowNotNumber handed to TryCast as its failure action, and yields its stored primitive
        // value.
        if (thisValue.IsDouble())
        {
            return thisValue;
        }

        return thisValue.TryCast<DoubleOps>(new Action<FormulaValue>(ThrowNotNumber)).GetPrimitiveValue();
    }

    private FormulaValue ToFixedFunction(FormulaValue thisValue, FormulaValue[] args)
    {
        if (!thisValue.IsDouble() && !thisValue.Is<DoubleOps>())
        {
            throw new ErrorDetailException(GetContext().GetTypeError());
        }

        // GetItem is given 0 as the default digit count. The count must lie in 0 to 20 before the
        // number is even read.
        int digits = (int)FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(args, 0, (FormulaValue)0));
        if (digits < 0 || digits > 20)
        {
            throw new ErrorDetailException(GetContext().GetRangeError(), ResourceStrings.Lookup(-467447207));
        }

        double number = FormulaTypeConversion.ToDouble(thisValue);
        if (double.IsNaN(number))
        {
            return (FormulaValue)ResourceStrings.Lookup(-467444804);
        }

        // Values of 1e21 and above skip the fixed-point format and use NumberToPlainString.
        if (number >= 1e+21)
        {
            return (FormulaValue)NumberToPlainString(number);
        }

        return (FormulaValue)number.ToString(ResourceStrings.Lookup(-467447296) + digits, CultureInfo.InvariantCulture);
    }

    private FormulaValue ToExponentialFunction(FormulaValue thisValue, FormulaValue[] args)
    {
        if (!thisValue.IsDouble() && !thisValue.Is<DoubleOps>())
        {
            throw new ErrorDetailException(GetContext().GetTypeError());
        }

        // The default digit count is 16. The format is a looked-up prefix, that many '0'
        // characters and a looked-up suffix, so 3 digits put three zeros between them.
        int digits = (int)FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(args, 0, (FormulaValue)16));
        if (digits < 0 || digits > 20)
        {
            throw new ErrorDetailException(GetContext().GetRangeError(), ResourceStrings.Lookup(-467447207));
        }

        double number = FormulaTypeConversion.ToDouble(thisValue);
        if (double.IsNaN(number))
        {
            return (FormulaValue)ResourceStrings.Lookup(-467444804);
        }

        string format = ResourceStrings.Lookup(-467447272) + new string('0', digits) + ResourceStrings.Lookup(-467447279);
        return (FormulaValue)number.ToString(format, CultureInfo.InvariantCulture);
    }

    private FormulaValue ToStringFunction(FormulaValue thisValue, FormulaValue[] args)
    {
        double number = ValueOfFunction(thisValue, FormulaArguments.Empty).GetDouble();
        // Radix is 10 only when the first argument is the Undefined object. Any other value is
        // converted to a whole number and must be 2 to 36.
        int radix = ReferenceEquals(FormulaArguments.GetItem(args, 0), FormulaValue.Undefined)
            ? 10
            : (int)FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(args, 0));
        if (radix < 2 || radix > 36)
        {
            throw new ErrorDetailException(GetContext().GetRangeError(), ResourceStrings.Lookup(-467446830));
        }

        if (double.IsNaN(number))
        {
            return (FormulaValue)ResourceStrings.Lookup(-467444804);
        }

        // Checks run in order: NaN, zero, positive infinity or double.MaxValue, then negatives.
        // Negatives get a prefix and recurse on the absolute value, so negative infinity also ends
        // at the positive-infinity text.
        if (number.Equals(0d))
        {
            return (FormulaValue)ResourceStrings.Lookup(-467442431);
        }

        if (double.IsPositiveInfinity(number) || number >= double.MaxValue)
        {
            return (FormulaValue)ResourceStrings.Lookup(-467444918);
        }

        if (number < 0d)
        {
            return (FormulaValue)(ResourceStrings.Lookup(-467442407) + ToStringFunction((FormulaValue)(-number), args));
        }

        // Radix 10 goes through NumberToPlainString. Other radixes split the number into a long
        // integer part and a fraction, joined by a looked-up separator only when the fraction is
        // nonzero. For 2.5 in radix 2, the integer part gives digit indexes 1,0 and the fraction
        // gives 1.
        if (radix == 10)
        {
            return (FormulaValue)NumberToPlainString(number);
        }

        long integerPart = (long)number;
        double fraction = number - integerPart;
        string result = IntegerToRadixString(integerPart, radix);
        if (!fraction.Equals(0d))
        {
            result = result + ResourceStrings.Lookup(-467467869) + FractionToRadixString(fraction, radix);
        }

        return (FormulaValue)result;
    }

    public static string IntegerToRadixString(long value, int radix)
    {
        if (value == 0L)
        {
            return ResourceStrings.Lookup(-467442431);
        }

        StringBuilder builder = new StringBuilder();
        // Remainders come out least significant first, and each is inserted at the front as an
        // index into the looked-up digit string. For 10 in radix 2 the remainders are 0,1,0,1,
        // giving indexes 1,0,1,0 in output order.
        while (value > 0L)
        {
            int digit = (int)(value % radix);
            value /= radix;
            builder.Insert(0, ResourceStrings.Lookup(-467446793)[digit].ToString());
        }

        return builder.ToString();
    }

    public static string FractionToRadixString(double fraction, int radix)
    {
        if (fraction.Equals(0d))
        {
            return ResourceStrings.Lookup(-467442431);
        }

        StringBuilder builder = new StringBuilder();
        // Each step multiplies by the radix, takes the integer part as the next digit index and
        // keeps the rest. Output stops when the fraction reaches zero or after 50 digits, which
        // bounds fractions that never terminate in that radix. For 0.5 in radix 2, one step gives
        // index 1 and leaves 0.
        while (fraction > 0d && builder.Length < 50)
        {
            double scaled = fraction * radix;
            int digit = (int)scaled;
            fraction = scaled - digit;
            builder.Append(ResourceStrings.Lookup(-467446793)[digit].ToString());
        }

        return builder.ToString();
    }

    public static string NumberToPlainString(double value)
    {
        // NaN, zero, positive infinity and negatives are handled as in ToStringFunction. A
        // non-null NumberText.WholeNumberText result is returned whole, so only other positive
        // values reach the digit work below.
        if (double.IsNaN(value))
        {
            return ResourceStrings.Lookup(-467444804);
        }

        if (value.Equals(0d))
        {
            return ResourceStrings.Lookup(-467442431);
        }

        if (double.IsPositiveInfinity(value) || value >= double.MaxValue)
        {
            return ResourceStrings.Lookup(-467444918);
        }

        if (value < 0d)
        {
            return ResourceStrings.Lookup(-467442407) + NumberToPlainString(-value);
        }

        string known = NumberText.WholeNumberText(value);
        if (known != null)
        {
            return known;
        }

        string digits = null;
        string fixedText = value.ToString(ResourceStrings.Lookup(-467446878), CultureInfo.InvariantCulture);
        // Significant digits come from the first formatting when it lacks the looked-up marker:
        // the separator is removed and zeros trimmed at both ends. Otherwise they come from the
        // mantissa of the 'e'-split second formatting.
        if (fixedText.IndexOf(ResourceStrings.Lookup(-467446854), StringComparison.OrdinalIgnoreCase) < 0)
        {
            digits = fixedText.Replace(ResourceStrings.Lookup(-467467869), string.Empty).TrimStart('0').TrimEnd('0');
        }

        string[] exponentParts = value.ToString(ResourceStrings.Lookup(-467446862), CultureInfo.InvariantCulture)
            .Split('e');
        if (digits == null)
        {
            digits = exponentParts[0].TrimEnd('0').Replace(ResourceStrings.Lookup(-467467869), string.Empty);
        }

        // exponent is the parsed exponent plus one. When the digits fit within it and it is at
        // most 21, zeros pad them: digits '12' with exponent 4 give '12' and two zeros. From 1 to
        // 21, the digits are split after exponent characters; from -5 to 0, the format gets
        // -exponent zeros and the digits.
        int exponent = int.Parse(exponentParts[1]) + 1;
        int length = digits.Length;
        if (length <= exponent && exponent <= 21)
        {
            return digits + new string('0', exponent - length);
        }

        if (0 < exponent && exponent <= 21)
        {
            return string.Format(ResourceStrings.Lookup(-467446946), digits.Substring(0, exponent),
                digits.Substring(exponent));
        }

        if (-6 < exponent && exponent <= 0)
        {
            return string.Format(ResourceStrings.Lookup(-467446936), new string('0', -exponent), digits);
        }

        // All other cases show exponent - 1 as a sign, chosen from two looked-up strings, plus its
        // absolute value. A single digit uses its own format with no digits after the first.
        string sign = exponent - 1 < 0 ? ResourceStrings.Lookup(-467442407) : ResourceStrings.Lookup(-467447032);
        if (length == 1)
        {
            return string.Format(ResourceStrings.Lookup(-467446917), digits, sign, Math.Abs(exponent - 1));
        }

        return string.Format(ResourceStrings.Lookup(-467447040),
            new object[] { digits.Substring(0, 1), digits.Substring(1), sign, Math.Abs(exponent - 1) });
    }

    private void ThrowNotNumber(FormulaValue value)
    {
        throw new ErrorDetailException(GetContext().GetTypeError());
    }
}
