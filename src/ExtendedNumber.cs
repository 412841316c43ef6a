/// <summary>
/// Represents a value as a 64-bit mantissa scaled by a power of two given by the exponent. Multiply
/// keeps only the rounded upper 64 bits of the mantissa product and adds 64 to the exponent to make
/// up for that shift. Normalize shifts left until the top bit is set.
/// </summary>
internal sealed class ExtendedNumber
{
    private long _mantissa;
    private int _exponent;

    public ExtendedNumber()
    {
        SetMantissa(0L);
        SetExponent(0);
    }

    public ExtendedNumber(long mantissa, int exponent)
    {
        SetMantissa(mantissa);
        SetExponent(exponent);
    }

    public long GetMantissa()
    {
        return _mantissa;
    }

    public void SetMantissa(long mantissa)
    {
        _mantissa = mantissa;
    }

    public int GetExponent()
    {
        return _exponent;
    }

    public void SetExponent(int exponent)
    {
        _exponent = exponent;
    }

    /// <summary>
    /// Assumes both operands share an exponent, since it subtracts only the mantissas and keeps a's
    /// exponent.
    /// </summary>
    public static ExtendedNumber Subtract(ExtendedNumber a, ExtendedNumber b)
    {
        return new ExtendedNumber(a.GetMantissa() - b.GetMantissa(), a.GetExponent());
    }

    public static ExtendedNumber Multiply(ExtendedNumber a, ExtendedNumber b)
    {
        long aHigh = LongExtensions.ShiftRightUnsigned(a.GetMantissa(), 32);
        long aLow = a.GetMantissa() & 0xFFFFFFFFL;
        long bHigh = LongExtensions.ShiftRightUnsigned(b.GetMantissa(), 32);
        long bLow = b.GetMantissa() & 0xFFFFFFFFL;

        long highHigh = aHigh * bHigh;
        long lowHigh = aLow * bHigh;
        long highLow = aHigh * bLow;

        long middle = LongExtensions.ShiftRightUnsigned(aLow * bLow, 32) + (highLow & 0xFFFFFFFFL) + (lowHigh & 0xFFFFFFFFL);
        // Adding 2^31 before the final carry rounds the dropped lower half of the product to
        // nearest instead of truncating it.
        middle += 0x80000000L;

        return new ExtendedNumber(
            highHigh + LongExtensions.ShiftRightUnsigned(highLow, 32) + LongExtensions.ShiftRightUnsigned(lowHigh, 32) + LongExtensions.ShiftRightUnsigned(middle, 32),
            a.GetExponent() + b.GetExponent() + 64);
    }

    /// <summary>
    /// Requires a nonzero mantissa, because both loops stop only once a set bit reaches bit 63.
    /// Ten-bit steps run while the top ten bits are clear, then single steps finish: a mantissa of
    /// 1 takes six tens and three ones, and the exponent drops by 63.
    /// </summary>
    public void Normalize()
    {
        while ((GetMantissa() & -18014398509481984L) == 0L)
        {
            SetMantissa(GetMantissa() << 10);
            SetExponent(GetExponent() - 10);
        }

        while ((GetMantissa() & long.MinValue) == 0L)
        {
            SetMantissa(GetMantissa() << 1);
            SetExponent(GetExponent() - 1);
        }
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings.Lookup(-467444435), GetMantissa(), GetExponent());
    }
}
