/*
 * Typed value holding one int, which can take its value and value type from another typed value or
 * be cloned.
 */
using System;

internal sealed class SerializableIntValue : ValueAccessorBase
{
    private int value;

    public SerializableIntValue()
        : base(ValueTypeCode.SerializableInt)
    {
    }

    public int GetValue3()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }

    /// <summary>
    /// Only another value with type code 6 is accepted and cast to this class; any other code
    /// throws, and the value type copied just before the check stays changed.
    /// </summary>
    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());
        int typeCode = other.GetTypeCode();
        if (typeCode == 6)
        {
            SetValue(((SerializableIntValue)(object)other).GetValue3());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override TypedValue Clone()
    {
        // The copy takes both the int and the value type.
        var copy = new SerializableIntValue();
        copy.SetValue(value);
        copy.SetValueType(GetValueType());
        return copy;
    }
}
