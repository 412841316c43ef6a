using System;

/// <summary>
/// Typed value holding a double (type code Double).
/// </summary>
internal sealed class DoubleValue : TypedValue
{
    private double _value;

    public DoubleValue()
        : base(ValueTypeCode.Double)
    {
    }

    public double GetValue4()
    {
        return _value;
    }

    public void SetValue4(double value)
    {
        _value = value;
    }

    public override object GetValue()
    {
        return GetValue4();
    }

    public override void SetValue(object value)
    {
        SetValue4(TypedValueConversion.ToDouble(value));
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
        var clone = new DoubleValue();
        clone.SetValue4(_value);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
