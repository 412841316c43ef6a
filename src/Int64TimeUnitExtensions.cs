/// <summary>
/// The value is taken as seconds: 3L.ToMilliseconds() gives 3000.
/// </summary>
public static class Int64TimeUnitExtensions
{
    /// <summary>
    /// Above about 9.2 billion seconds the product no longer fits in a long.
    /// </summary>
    public static long ToNanoseconds(this long value)
    {
        return value * 1000000000L;
    }

    public static long ToMicroseconds(this long value)
    {
        return value * 1000000L;
    }

    public static long ToMilliseconds(this long value)
    {
        return value * 1000L;
    }
}
