/*
 * Wraps a single-precision float as a TypedValue tagged with the float type code. It supports
 * untyped get and set, copying, and Combine. Combine takes the other value's value type and turns
 * its numeric payload into a float by switching on that value's type code.
 */
using System;

internal sealed class FloatSetting : TypedValue {
    float value;

    public FloatSetting() : base(ValueTypeCode.Float) {
    }

    public float ReadValue() => this.value;

    public void WriteValue(float value) {
        this.value = value;
    }

    public override object GetValue() => this.ReadValue();

    /// <summary>
    /// Convert.ToSingle accepts any convertible object and throws when it can't convert.
    /// </summary>
    public override void SetValue(object value) {
        this.WriteValue(Convert.ToSingle(value));
    }

    /// <summary>
    /// The clone copies both the float and the value type, so later writes to either instance don't
    /// touch the other.
    /// </summary>
    public override TypedValue Clone() {
        var clone = new FloatSetting();
        clone.WriteValue(this.value);
        clone.SetValueType(this.GetValueType());

        return clone;
    }

    /// <summary>
    /// Combine writes into this instance and returns it. The value type is set before the switch,
    /// so an unsupported code throws after that type has already been replaced.
    /// </summary>
    public override TypedValue Combine(TypedValue other) {
        this.SetValueType(other.GetValueType());

        switch (other.GetTypeCode()) {
            case 1:
                this.WriteValue(((IntValueBox)other).GetIntValue());
                break;
            case 3:
                this.WriteValue(((IntNumber)other).GetInt32Value());
                break;
            case 8:
                // Decimal, ulong, double and uint sources are narrowed explicitly and can lose
                // precision.
                this.WriteValue((float)((DecimalNumber)other).GetDecimalValue());
                break;
            case 9:
                this.WriteValue((float)((ULongVariant)other).GetValue2());
                break;
            case 10:
                this.WriteValue(((ByteValue)other).GetByteValue());
                break;
            case 13:
                this.WriteValue(Convert.ToSingle(((EnumValueWrapper)other).GetEnumValue()));
                break;
            case 17:
                this.WriteValue(((ShortNumber)other).GetShortValue());
                break;
            case 19:
                this.WriteValue(((FloatSetting)other).ReadValue());
                break;
            case 20:
                this.WriteValue((float)((DoubleValue)other).GetValue4());
                break;
            case 23:
                // For example, a uint of 16777217 is stored as 16777216.
                this.WriteValue((float)((UInt32Holder)other).ReadValue());
                break;
            case 25:
                this.WriteValue(((UIntNumber)other).GetUIntValue());
                break;
            case 26:
                this.WriteValue(((CharNumber)other).GetCharValue());
                break;
            default:
                // Any type code not listed above is rejected.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
