/*
 * Holds one byte within the TypedValue family and fills it from other values. SetValue accepts
 * boxed numbers, and Combine reads the concrete value of another TypedValue, chosen by its type
 * code. Most sources are narrowed by casts, and a few go through Convert.ToByte instead.
 */
using System;

internal sealed class ByteValue : TypedValue
{
    private byte _value;

    public ByteValue()
        : base(ValueTypeCode.Byte)
    {
    }

    public byte GetByteValue()
    {
        return _value;
    }

    public void SetByteValue(byte value)
    {
        _value = value;
    }

    /// <summary>
    /// Starts a fresh instance, whose base constructor sets the Byte type code, then copies both
    /// the byte and the separately stored value type so the copy matches.
    /// </summary>
    public override TypedValue Clone()
    {
        var copy = new ByteValue();
        copy.SetByteValue(_value);
        copy.SetValueType(GetValueType());
        return copy;
    }

    public override object GetValue()
    {
        return GetByteValue();
    }

    /// <summary>
    /// Each boxed number is unboxed to its exact type before the cast, because a boxed value
    /// unboxes only to the type it holds. In the default unchecked context the casts keep only the
    /// low 8 bits, so 300 becomes 44 and -1 becomes 255. Floats lose their fraction, so 3.7 becomes
    /// 3.
    /// </summary>
    public override void SetValue(object value)
    {
        if (value is short shortValue)
        {
            SetByteValue((byte)shortValue);
            return;
        }
        if (value is int intValue)
        {
            SetByteValue((byte)intValue);
            return;
        }
        if (value is long longValue)
        {
            SetByteValue((byte)longValue);
            return;
        }
        if (value is ushort ushortValue)
        {
            SetByteValue((byte)ushortValue);
            return;
        }
        if (value is uint uintValue)
        {
            SetByteValue((byte)uintValue);
            return;
        }
        if (value is ulong ulongValue)
        {
            SetByteValue((byte)ulongValue);
            return;
        }
        if (value is float floatValue)
        {
            SetByteValue((byte)floatValue);
            return;
        }
        if (value is double doubleValue)
        {
            SetByteValue((byte)doubleValue);
            return;
        }
        // Other inputs, such as byte, decimal or string, go to Convert.ToByte, which throws
        // OverflowException instead of wrapping when the value is out of range.
        SetByteValue(Convert.ToByte(value));
    }

    /// <summary>
    /// Overwrites this instance in place from other and returns this. The value type is copied
    /// before the switch, and an unlisted type code throws ArgumentOutOfRangeException.
    /// </summary>
    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());

        switch (other.GetTypeCode())
        {
            case ValueTypeCode.ByteNumber:
                // ByteNumber, Enum and Decimal use Convert.ToByte and so throw when out of range,
                // while the other cases use casts that wrap.
                SetByteValue(Convert.ToByte(((ByteNumber)other).GetNumber()));
                break;
            case ValueTypeCode.Byte:
                SetByteValue(((ByteValue)other).GetByteValue());
                break;
            case ValueTypeCode.UInt:
                SetByteValue((byte)((UIntNumber)other).GetNumber());
                break;
            case ValueTypeCode.IntValueBox:
                SetByteValue((byte)((IntValueBox)other).GetIntValue());
                break;
            case ValueTypeCode.Char:
                SetByteValue((byte)((CharNumber)other).GetChar());
                break;
            case ValueTypeCode.Int:
                SetByteValue((byte)((IntNumber)other).GetNumber());
                break;
            case ValueTypeCode.Enum:
                SetByteValue(Convert.ToByte(((EnumValueWrapper)other).GetEnumValue()));
                break;
            case ValueTypeCode.Double:
                SetByteValue((byte)((DoubleValue)other).GetValue4());
                break;
            case ValueTypeCode.Float:
                SetByteValue((byte)((FloatSetting)other).ReadValue());
                break;
            case ValueTypeCode.IntPtr:
                SetByteValue((byte)(int)((IntPtrValue)other).GetPointer());
                break;
            case ValueTypeCode.NativeWord:
                SetByteValue((byte)(uint)((NativeWordValue)other).GetNativeValue());
                break;
            case ValueTypeCode.Short:
                SetByteValue((byte)((ShortNumber)other).GetNumber());
                break;
            case ValueTypeCode.UInt32:
                SetByteValue((byte)((UInt32Holder)other).ReadValue());
                break;
            case ValueTypeCode.ULong:
                SetByteValue((byte)((ULongVariant)other).GetValue2());
                break;
            case ValueTypeCode.Decimal:
                SetByteValue(Convert.ToByte(((DecimalNumber)other).GetNumber()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
