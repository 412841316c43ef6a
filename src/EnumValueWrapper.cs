/*
 * Holds a boxed enum value behind the TypedValue interface and converts other typed values into
 * the wrapper's current enum type. The enum type is fixed by the value given at construction.
 * SetValue parses text against that type, and Combine turns each supported numeric wrapper into it
 * through Enum.ToObject, so only the value changes. A null enum at construction falls back to the
 * private EmptyEnum, and Clone copies both the enum and the value type.
 */
using System;

internal sealed partial class EnumValueWrapper : TypedValue
{
    /// <summary>
    /// The constructor and SetEnumValue both keep this non-null, which the GetType() calls below
    /// rely on.
    /// </summary>
    private Enum _enum;

    public EnumValueWrapper(Enum @enum)
        : this()
    {
        this._enum = @enum ?? EmptyEnum.Value;
    }

    public Enum GetEnumValue()
    {
        return this._enum;
    }

    public void SetEnumValue(Enum @enum)
    {
        if (@enum == null)
        {
            throw new ArgumentException();
        }

        this._enum = @enum;
    }

    public override object GetValue()
    {
        return this.GetEnumValue();
    }

    public override void SetValue(object value)
    {
        // Parsing against the current type accepts a member name or its number: with a DayOfWeek
        // value held, "Friday" and "5" both give Friday. A null value throws at ToString, and text
        // that matches nothing makes Enum.Parse throw.
        this.SetEnumValue((Enum)Enum.Parse(this.GetEnumValue().GetType(), value.ToString()));
    }

    public override TypedValue Combine(TypedValue obj)
    {
        // The value type is taken from obj before the switch, so an unsupported type code has
        // already changed it when the exception is thrown.
        this.SetValueType(obj.GetValueType());

        // Each case casts obj to the class the code pairs with that type code and converts its
        // number into this enum's type; a number with no named member is kept as an unnamed enum
        // value.
        switch (obj.GetTypeCode())
        {
            case 1:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), ((IntValueBox)obj).GetIntValue()));
                break;

            case 3:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), ((IntNumber)obj).GetInt()));
                break;

            case 13:
            {
                var otherType = this._enum.GetType();
                var otherValue = ((EnumValueWrapper)obj).GetEnumValue();

                // An enum of the same type is taken as is; an enum of another type is carried over
                // by its numeric value.
                if (otherValue.GetType() == otherType)
                {
                    this.SetEnumValue(otherValue);
                }
                else
                {
                    this.SetEnumValue((Enum)Enum.ToObject(otherType, otherValue));
                }
            }
                break;

            case 25:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), ((UIntNumber)obj).GetUInt()));
                break;

            case 26:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), ((CharNumber)obj).GetChar()));
                break;

            case 17:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), ((ShortNumber)obj).GetShort()));
                break;

            case 23:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), ((UInt32Holder)obj).ReadValue()));
                break;

            case 9:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), ((ULongVariant)obj).GetValue2()));
                break;

            case 10:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), ((ByteValue)obj).GetByteValue()));
                break;

            case 8:
                this.SetEnumValue((Enum)Enum.ToObject(this._enum.GetType(), TypedValueConversion.ToInt64(((DecimalNumber)obj).GetDecimal())));
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    public override TypedValue Clone()
    {
        var newWrapper = new EnumValueWrapper(this._enum);
        newWrapper.SetValueType(this.GetValueType());
        return newWrapper;
    }

    private enum EmptyEnum
    {
        Value = 0
    }
}
