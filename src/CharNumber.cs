using System;

/// <summary>
/// Typed value holding a long (type code Char).
/// </summary>
internal sealed class CharNumber : TypedValue
{
    private long _number;

    public CharNumber()
        : base(ValueTypeCode.Char)
    {
    }

    public long GetNumber()
    {
        return _number;
    }

    public long GetChar()
    {
        return _number;
    }

    public long GetCharNumber()
    {
        return _number;
    }

    public long GetCharValue()
    {
        return _number;
    }

    public void SetNumber(long number)
    {
        _number = number;
    }

    public override object GetValue()
    {
        return GetNumber();
    }

    /// <summary>
    /// Numbers of other types wrap or are truncated toward zero instead of throwing.
    /// </summary>
    public override void SetValue(object value)
    {
        SetNumber(unchecked((long)TypedValueConversion.ToInt64(value)));
    }

    /// <summary>
    /// The value type is copied from other first; a code that holds no number throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());
        SetValue(TypedValueConversion.GetNumber(other));
        return this;
    }

    public override TypedValue Clone()
    {
        var clone = new CharNumber();
        clone.SetNumber(_number);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
