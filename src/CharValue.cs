using System;

/// <summary>
/// Typed value holding a char (type code CharValue).
/// </summary>
internal sealed class CharValue : TypedValue
{
    private char _char;

    public CharValue()
        : base(ValueTypeCode.CharValue)
    {
    }

    public char GetChar()
    {
        return _char;
    }

    public void SetChar(char value)
    {
        _char = value;
    }

    public override object GetValue()
    {
        return GetChar();
    }

    /// <summary>
    /// A one-character text gives that character; numbers keep their low 16 bits.
    /// </summary>
    public override void SetValue(object value)
    {
        if (value is string)
        {
            SetChar(Convert.ToChar(value));
            return;
        }
        SetChar(unchecked((char)TypedValueConversion.ToInt64(value)));
    }

    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());
        SetValue(TypedValueConversion.GetNumber(other));
        return this;
    }

    public override TypedValue Clone()
    {
        var clone = new CharValue();
        clone.SetChar(_char);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
