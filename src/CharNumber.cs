/// <summary>
/// Typed value holding a long (type code Char).
/// </summary>
internal sealed class CharNumber : NumberValue<long>
{
    public CharNumber()
        : base(ValueTypeCode.Char)
    {
    }

    public long GetChar()
    {
        return GetNumber();
    }

    public long GetCharNumber()
    {
        return GetNumber();
    }

    public long GetCharValue()
    {
        return GetNumber();
    }

    /// <summary>
    /// Floating values are truncated toward zero; a ulong above long.MaxValue wraps.
    /// </summary>
    protected override long ConvertValue(object value)
    {
        return TypedValueConversion.ToInt64(value);
    }

    protected override NumberValue<long> CreateEmpty()
    {
        return new CharNumber();
    }
}
