/// <summary>
/// Typed value holding a bool (type code ByteNumber).
/// </summary>
internal sealed class ByteNumber : NumberValue<bool>
{
    public ByteNumber()
        : base(ValueTypeCode.ByteNumber)
    {
    }

    public bool GetByteNumber()
    {
        return GetNumber();
    }

    /// <summary>
    /// Any non-zero number gives true.
    /// </summary>
    protected override bool ConvertValue(object value)
    {
        return TypedValueConversion.ToBoolean(value);
    }

    protected override NumberValue<bool> CreateEmpty()
    {
        return new ByteNumber();
    }
}
