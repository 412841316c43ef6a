/// <summary>
/// Typed value holding a short (type code UInt).
/// </summary>
internal sealed class UIntNumber : NumberValue<short>
{
    public UIntNumber()
        : base(ValueTypeCode.UInt)
    {
    }

    public short GetUInt()
    {
        return GetNumber();
    }

    public short GetUIntNumber()
    {
        return GetNumber();
    }

    public short GetUIntValue()
    {
        return GetNumber();
    }

    /// <summary>
    /// Numbers of other types wrap or are truncated toward zero instead of throwing.
    /// </summary>
    protected override short ConvertValue(object value)
    {
        return unchecked((short)TypedValueConversion.ToInt64(value));
    }

    protected override NumberValue<short> CreateEmpty()
    {
        return new UIntNumber();
    }
}
