using System;

/// <summary>
/// Typed value holding a short (type code UInt).
/// </summary>
internal sealed class UIntNumber : TypedValue
{
    private short _number;

    public UIntNumber()
        : base(ValueTypeCode.UInt)
    {
    }

    public short GetNumber()
    {
        return _number;
    }

    public short GetUInt()
    {
        return _number;
    }

    public short GetUIntNumber()
    {
        return _number;
    }

    public short GetUIntValue()
    {
        return _number;
    }

    public void SetNumber(short number)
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
        SetNumber(unchecked((short)TypedValueConversion.ToInt64(value)));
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
        var clone = new UIntNumber();
        clone.SetNumber(_number);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
