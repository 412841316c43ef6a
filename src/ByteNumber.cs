using System;

/// <summary>
/// Typed value holding a bool (type code ByteNumber); as a number it reads 1 or 0.
/// </summary>
internal sealed class ByteNumber : TypedValue
{
    private bool _number;

    public ByteNumber()
        : base(ValueTypeCode.ByteNumber)
    {
    }

    public bool GetNumber()
    {
        return _number;
    }

    public bool GetByteNumber()
    {
        return _number;
    }

    public void SetNumber(bool number)
    {
        _number = number;
    }

    public override object GetValue()
    {
        return GetNumber();
    }

    /// <summary>
    /// Any non-zero number gives true.
    /// </summary>
    public override void SetValue(object value)
    {
        SetNumber(TypedValueConversion.ToBoolean(value));
    }

    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());
        SetValue(TypedValueConversion.GetNumber(other));
        return this;
    }

    public override TypedValue Clone()
    {
        var clone = new ByteNumber();
        clone.SetNumber(_number);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
