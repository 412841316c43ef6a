using System;

/// <summary>
/// Type codes of the typed values (TypedValue.GetTypeCode). The codes are the ones
/// TypeUtilities.GetSerializationTypeCode gives; several names stand for one code because the
/// holders name them differently.
/// </summary>
internal static class ValueTypeCode
{
    /// <summary>bool, held by ByteNumber.</summary>
    public const int ByteNumber = 0;
    public const int SByte = 0;

    /// <summary>int, held by IntValueBox.</summary>
    public const int IntValueBox = 1;
    public const int Int32 = 1;

    /// <summary>string, held by TextValue.</summary>
    public const int Text = 2;

    /// <summary>An element of an array, bound by ArrayElementRef.</summary>
    public const int ArrayElement = 4;

    /// <summary>A typed value wrapped by ModelWrapper.</summary>
    public const int Model = 5;

    /// <summary>int, held by SerializableIntValue.</summary>
    public const int SerializableInt = 6;

    /// <summary>sbyte, held by IntNumber.</summary>
    public const int Int = 3;
    public const int Integer = 3;
    public const int Int16 = 3;

    /// <summary>UIntPtr, held by NativeWordValue.</summary>
    public const int NativeWord = 7;
    public const int UIntPtr = 7;

    /// <summary>object (and any type with no holder of its own), held by DecimalNumber.</summary>
    public const int Decimal = 8;

    /// <summary>ulong, held by ULongVariant.</summary>
    public const int ULong = 9;
    public const int UInt64 = 9;

    /// <summary>byte, held by ByteValue.</summary>
    public const int Byte = 10;

    /// <summary>A reflected method, held by MethodReference.</summary>
    public const int Method = 11;

    /// <summary>char, held by CharValue.</summary>
    public const int CharValue = 12;

    /// <summary>Enums, held by EnumValueWrapper.</summary>
    public const int Enum = 13;

    /// <summary>IntPtr, held by IntPtrValue.</summary>
    public const int IntPtr = 15;

    /// <summary>Arrays, held by ArrayValue.</summary>
    public const int Array = 16;

    /// <summary>ushort, held by ShortNumber.</summary>
    public const int Short = 17;
    public const int UInt16 = 17;

    /// <summary>float, held by FloatSetting.</summary>
    public const int Float = 19;
    public const int Single = 19;

    /// <summary>double, held by DoubleValue.</summary>
    public const int Double = 20;

    /// <summary>uint, held by UInt32Holder.</summary>
    public const int UInt32 = 23;

    /// <summary>short, held by UIntNumber.</summary>
    public const int UInt = 25;
    public const int Int64 = 25;

    /// <summary>long, held by CharNumber.</summary>
    public const int Char = 26;
}

/// <summary>
/// Number conversions shared by the typed value holders. Casts run unchecked like the holders' own
/// SetValue: integers wrap and floating values are truncated toward zero.
/// </summary>
internal static class TypedValueConversion
{
    /// <summary>
    /// The number held by a typed value of a numeric, enum or object code; any other code (text,
    /// arrays, boxed structs) throws ArgumentOutOfRangeException.
    /// </summary>
    public static object GetNumber(TypedValue other)
    {
        switch (other.GetTypeCode())
        {
            case ValueTypeCode.ByteNumber:
            case ValueTypeCode.IntValueBox:
            case ValueTypeCode.Int:
            case ValueTypeCode.NativeWord:
            case ValueTypeCode.Decimal:
            case ValueTypeCode.ULong:
            case ValueTypeCode.Byte:
            case ValueTypeCode.CharValue:
            case ValueTypeCode.Enum:
            case ValueTypeCode.IntPtr:
            case ValueTypeCode.Short:
            case ValueTypeCode.Float:
            case ValueTypeCode.Double:
            case ValueTypeCode.UInt32:
            case ValueTypeCode.UInt:
            case ValueTypeCode.Char:
                return other.GetValue();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// A ulong above long.MaxValue wraps to a negative number; values that are not primitive
    /// numbers go through Convert.ToInt64, which throws when out of range.
    /// </summary>
    public static long ToInt64(object value)
    {
        if (value is bool boolValue)
        {
            return boolValue ? 1 : 0;
        }
        if (value is char charValue)
        {
            return charValue;
        }
        if (value is ulong ulongValue)
        {
            return unchecked((long)ulongValue);
        }
        if (value is float floatValue)
        {
            return (long)floatValue;
        }
        if (value is double doubleValue)
        {
            return (long)doubleValue;
        }
        if (value is IntPtr pointer)
        {
            return (long)pointer;
        }
        if (value is UIntPtr nativeWord)
        {
            return unchecked((long)(ulong)nativeWord);
        }
        return Convert.ToInt64(value);
    }

    public static double ToDouble(object value)
    {
        if (value is bool || value is char || value is IntPtr || value is UIntPtr)
        {
            return ToInt64(value);
        }
        if (value is ulong ulongValue)
        {
            return ulongValue;
        }
        return Convert.ToDouble(value);
    }

    /// <summary>
    /// Any non-zero number is true; text goes through Convert.ToBoolean ("True"/"False").
    /// </summary>
    public static bool ToBoolean(object value)
    {
        if (value is bool boolValue)
        {
            return boolValue;
        }
        if (value is string)
        {
            return Convert.ToBoolean(value);
        }
        return ToDouble(value) != 0;
    }
}
