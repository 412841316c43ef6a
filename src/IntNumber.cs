using System;

/// <summary>
/// Typed value holding an sbyte (type code Int).
/// </summary>
internal sealed class IntNumber : TypedValue
{
    private sbyte _number;

    public IntNumber()
        : base(ValueTypeCode.Int)
    {
    }

    public sbyte GetNumber()
    {
        return _number;
    }

    public sbyte GetInt()
    {
        return _number;
    }

    public sbyte GetInt32Value()
    {
        return _number;
    }

    public sbyte GetIntNumber()
    {
        return _number;
    }

    public void SetNumber(sbyte number)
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
        SetNumber(unchecked((sbyte)TypedValueConversion.ToInt64(value)));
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
        var clone = new IntNumber();
        clone.SetNumber(_number);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
