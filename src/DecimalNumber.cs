using System;

/// <summary>
/// Typed value holding any value as an object (type code Decimal): object itself, reference types,
/// nullables and every type with no holder of its own. TypedValue.Create records the runtime type
/// of the value with SetValueType.
/// </summary>
internal sealed class DecimalNumber : TypedValue
{
    private object _value;

    public DecimalNumber()
        : base(ValueTypeCode.Decimal)
    {
    }

    public object GetNumber()
    {
        return _value;
    }

    public object GetRawValue()
    {
        return _value;
    }

    public object GetFormattedValue()
    {
        return _value;
    }

    public object GetDecimal()
    {
        return _value;
    }

    public object GetDecimalNumber()
    {
        return _value;
    }

    public object ToDecimal()
    {
        return _value;
    }

    /// <summary>
    /// The held value as a decimal; null gives 0 and a value that is no number throws.
    /// </summary>
    public decimal GetDecimalValue()
    {
        return Convert.ToDecimal(_value);
    }

    public void SetNumber(object value)
    {
        _value = value;
    }

    public override object GetValue()
    {
        return GetNumber();
    }

    public override void SetValue(object value)
    {
        SetNumber(value);
    }

    /// <summary>
    /// Takes the value type and the value of any other typed value as it is.
    /// </summary>
    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());
        SetNumber(other.GetValue());
        return this;
    }

    /// <summary>
    /// The clone shares the held object.
    /// </summary>
    public override TypedValue Clone()
    {
        var clone = new DecimalNumber();
        clone.SetNumber(_value);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
