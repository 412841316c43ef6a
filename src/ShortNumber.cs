/// <summary>
/// Typed value holding a ushort (type code Short).
/// </summary>
internal sealed class ShortNumber : NumberValue<ushort>
{
    public ShortNumber()
        : base(ValueTypeCode.Short)
    {
    }

    public ushort GetShort()
    {
        return GetNumber();
    }

    public ushort GetShortNumber()
    {
        return GetNumber();
    }

    public ushort GetShortValue()
    {
        return GetNumber();
    }

    /// <summary>
    /// Numbers of other types wrap or are truncated toward zero instead of throwing.
    /// </summary>
    protected override ushort ConvertValue(object value)
    {
        return unchecked((ushort)TypedValueConversion.ToInt64(value));
    }

    protected override NumberValue<ushort> CreateEmpty()
    {
        return new ShortNumber();
    }
}
