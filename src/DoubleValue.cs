/// <summary>
/// Typed value holding a double (type code Double).
/// </summary>
internal sealed class DoubleValue : NumberValue<double>
{
    public DoubleValue()
        : base(ValueTypeCode.Double)
    {
    }

    public double GetValue4()
    {
        return GetNumber();
    }

    protected override double ConvertValue(object value)
    {
        return TypedValueConversion.ToDouble(value);
    }

    protected override NumberValue<double> CreateEmpty()
    {
        return new DoubleValue();
    }
}
