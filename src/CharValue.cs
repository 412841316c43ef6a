using System;

/// <summary>
/// Typed value holding a char (type code CharValue).
/// </summary>
internal sealed class CharValue : NumberValue<char>
{
    public CharValue()
        : base(ValueTypeCode.CharValue)
    {
    }

    /// <summary>
    /// A one-character text gives that character; numbers keep their low 16 bits.
    /// </summary>
    protected override char ConvertValue(object value)
    {
        if (value is string)
        {
            return Convert.ToChar(value);
        }
        return unchecked((char)TypedValueConversion.ToInt64(value));
    }

    protected override NumberValue<char> CreateEmpty()
    {
        return new CharValue();
    }
}
