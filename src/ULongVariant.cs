/*
 * A TypedValue that stores an unsigned 64-bit integer. Values come in through a typed setter, a
 * general object setter that casts common numeric types or falls back to Convert.ToUInt64, or
 * Combine, which takes the value and value type from another TypedValue chosen by its type code.
 * Clone builds a separate instance with the same value and value type.
 */
using PortfolioManager.DatabaseModel;
using System;
using PortfolioManager.BusinessModel;

internal sealed class ULongVariant : TypedValue
{
    private ulong storedValue;

    public ULongVariant()
        : base(ValueTypeCode.ULong)
    {
    }

    public ulong GetValue2()
    {
        return this.storedValue;
    }

    public void SetValue(ulong value)
    {
        this.storedValue = value;
    }
    public override object GetValue()
    {
        return this.GetValue2();
    }

    public override void SetValue(object value)
    {
        if (value is short a)
        {
            this.SetValue((ulong)a);
        }
        else if (value is int b)
        {
            this.SetValue((ulong)b);
        }
        else if (value is long c)
        {
            this.SetValue((ulong)c);
        }
        else if (value is float d)
        {
            // Float and double casts drop any fraction, so 3.9 becomes 3.
            this.SetValue((ulong)d);
        }
        else if (value is double e)
        {
            this.SetValue((ulong)e);
        }
        else
        {
            // Other types go through Convert.ToUInt64, which throws for values it cannot convert,
            // such as negative numbers or non-numeric objects.
            this.SetValue(Convert.ToUInt64(value));
        }
    }

    public override TypedValue Clone()
    {
        var newClone = new ULongVariant();
        newClone.SetValue(this.storedValue);
        newClone.SetValueType(this.GetValueType());
        return newClone;
    }

    public override TypedValue Combine(TypedValue valueObject)
    {
        // The value type is copied before the switch, so it is already changed when an unlisted
        // type code throws below.
        this.SetValueType(valueObject.GetValueType());
        // Each handled code casts the argument to one matching wrapper class, so a TypedValue
        // whose code and class disagree fails with InvalidCastException.
        switch (valueObject.GetTypeCode())
        {
            case 0:
                this.SetValue(Convert.ToByte(((ByteNumber)valueObject).GetByteNumber()));
                break;
            case 10:
                this.SetValue(((ByteValue)valueObject).GetByteValue());
                break;
            case 25:
                this.SetValue((ulong)((UIntNumber)valueObject).GetUIntNumber());
                break;
            case 1:
                this.SetValue((ulong)((IntValueBox)valueObject).GetIntValue());
                break;
            case 3:
                this.SetValue((ulong)((IntNumber)valueObject).GetIntNumber());
                break;
            case 17:
                this.SetValue(((ShortNumber)valueObject).GetShortNumber());
                break;
            case 23:
                this.SetValue(((UInt32Holder)valueObject).ReadValue());
                break;
            case 26:
                this.SetValue((ulong)((CharNumber)valueObject).GetCharNumber());
                break;
            case 9:
                this.SetValue(((ULongVariant)valueObject).GetValue2());
                break;
            case 13:
                this.SetValue(Convert.ToUInt64((object)((EnumValueWrapper)valueObject).GetEnumValue()));
                break;
            case 8:
                // Convert.ToUInt64 on a decimal rounds to the nearest integer with halves to even,
                // so 2.5 gives 2, and throws OverflowException when the rounded result falls
                // outside the ulong range.
                this.SetValue(Convert.ToUInt64(((DecimalNumber)valueObject).GetDecimalNumber()));
                break;
            case 15:
                this.SetValue((ulong)(long)((IntPtrValue)valueObject).GetIntPtrValue());
                break;
            case 7:
                this.SetValue((ulong)((NativeWordValue)valueObject).GetNativeValue());
                break;
            case 19:
                this.SetValue((ulong)((FloatSetting)valueObject).ReadValue());
                break;
            case 20:
                this.SetValue((ulong)((DoubleValue)valueObject).GetValue4());
                break;
            case 2:
            case 4:
            case 5:
            case 6:
            case 11:
            case 12:
            case 14:
            case 16:
            case 18:
            case 21:
            case 22:
            case 24:
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Returns this same instance, changed in place, not a new object.
        return this;
    }
}
