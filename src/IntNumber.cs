/// <summary>
/// Typed value holding an sbyte (type code Int).
/// </summary>
internal sealed class IntNumber : NumberValue<sbyte>
{
    public IntNumber()
        : base(ValueTypeCode.Int)
    {
    }

    public sbyte GetInt()
    {
        return GetNumber();
    }

    public sbyte GetInt32Value()
    {
        return GetNumber();
    }

    public sbyte GetIntNumber()
    {
        return GetNumber();
    }

    /// <summary>
    /// Numbers of other types wrap or are truncated toward zero instead of throwing.
    /// </summary>
    protected override sbyte ConvertValue(object value)
    {
        return unchecked((sbyte)TypedValueConversion.ToInt64(value));
    }

    protected override NumberValue<sbyte> CreateEmpty()
    {
        return new IntNumber();
    }
}
