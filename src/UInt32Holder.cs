/*
 * Stores a 32-bit unsigned number as a TypedValue. It accepts boxed objects through SetValue and
 * other typed values through Combine. SetValue narrows common numeric types with casts and leaves
 * anything else to Convert.ToUInt32. Combine switches on the other value's type code, adopts its
 * value type, and overwrites this instance in place, returning it rather than a copy.
 */
using System;

internal sealed class UInt32Holder : TypedValue
{
    private uint value;

    public UInt32Holder()
        : base(ValueTypeCode.UInt32)
    {
    }

    public uint ReadValue()
    {
        var value = this.value;

        return value;
    }

    public void WriteValue(uint value)
    {
        this.value = value;
    }

    public override object GetValue()
    {
        object value = this.ReadValue();

        return value;
    }

    /// <summary>
    /// The casts truncate rather than round: a double 3.9 stores 3, while the Convert fallback
    /// would give 4. In an unchecked context a negative int such as -1 wraps to 4294967295. Types
    /// without a branch, including uint, byte and strings, go to Convert, which throws on negative
    /// or out-of-range values.
    /// </summary>
    public override void SetValue(object value)
    {
        if (value is short)
        {
            this.WriteValue((uint)(short)value);
            return;
        }

        if (value is int)
        {
            this.WriteValue((uint)(int)value);
            return;
        }

        if (value is long)
        {
            this.WriteValue((uint)(long)value);
            return;
        }

        if (value is ulong)
        {
            this.WriteValue((uint)(ulong)value);
            return;
        }

        if (value is float)
        {
            this.WriteValue((uint)(float)value);
            return;
        }

        if (value is double)
        {
            this.WriteValue((uint)(double)value);
            return;
        }

        this.WriteValue(Convert.ToUInt32(value));
    }

    /// <summary>
    /// Copies both the number and the value type, so a clone of a combined holder keeps the type it
    /// adopted from Combine.
    /// </summary>
    public override TypedValue Clone()
    {
        var clone = new UInt32Holder();
        clone.WriteValue(this.value);
        clone.SetValueType(this.GetValueType());

        return clone;
    }

    public override TypedValue Combine(TypedValue other)
    {
        // The value type is adopted before the switch, so an unsupported type code that throws
        // still leaves it changed.
        this.SetValueType(other.GetValueType());

        switch (other.GetTypeCode())
        {
            case ValueTypeCode.SByte:
                this.WriteValue(Convert.ToByte(((ByteNumber)other).GetNumber()));
                break;
            case ValueTypeCode.Byte:
                this.WriteValue(((ByteValue)other).GetByteValue());
                break;
            case ValueTypeCode.Int64:
                this.WriteValue((uint)((UIntNumber)other).GetNumber());
                break;
            case ValueTypeCode.Int32:
                this.WriteValue((uint)((IntValueBox)other).GetIntValue());
                break;
            case ValueTypeCode.Int16:
                this.WriteValue((uint)((IntNumber)other).GetNumber());
                break;
            case ValueTypeCode.UInt16:
                this.WriteValue(((ShortNumber)other).GetNumber());
                break;
            case ValueTypeCode.UInt32:
                this.WriteValue(((UInt32Holder)other).ReadValue());
                break;
            case ValueTypeCode.Char:
                this.WriteValue((uint)((CharNumber)other).GetNumber());
                break;
            case ValueTypeCode.UInt64:
                this.WriteValue((uint)((ULongVariant)other).GetValue2());
                break;
            case ValueTypeCode.Enum:
                this.WriteValue(Convert.ToUInt32(((EnumValueWrapper)other).GetEnumValue()));
                break;
            // Decimal goes through Convert, which rounds and throws on overflow, while Single and
            // Double below use truncating casts.
            case ValueTypeCode.Decimal:
                this.WriteValue(Convert.ToUInt32(((DecimalNumber)other).GetNumber()));
                break;
            case ValueTypeCode.IntPtr:
                this.WriteValue((uint)(int)(IntPtr)((IntPtrValue)other).GetPointer());
                break;
            case ValueTypeCode.UIntPtr:
                this.WriteValue((uint)(UIntPtr)((NativeWordValue)other).GetNativeValue());
                break;
            case ValueTypeCode.Single:
                this.WriteValue((uint)((FloatSetting)other).ReadValue());
                break;
            case ValueTypeCode.Double:
                this.WriteValue((uint)((DoubleValue)other).GetValue4());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
