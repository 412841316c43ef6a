using System;

/// <summary>
/// Typed value holding a ushort (type code Short).
/// </summary>
internal sealed class ShortNumber : TypedValue
{
    private ushort _number;

    public ShortNumber()
        : base(ValueTypeCode.Short)
    {
    }

    public ushort GetNumber()
    {
        return _number;
    }

    public ushort GetShort()
    {
        return _number;
    }

    public ushort GetShortNumber()
    {
        return _number;
    }

    public ushort GetShortValue()
    {
        return _number;
    }

    public void SetNumber(ushort number)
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
        SetNumber(unchecked((ushort)TypedValueConversion.ToInt64(value)));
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
        var clone = new ShortNumber();
        clone.SetNumber(_number);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
