/*
 * Splits the bit pattern of an IEEE 754 double into an integer significand and a binary exponent.
 * It can do this as stored, normalized so the leading bit is set, or as the midpoints to the
 * neighbouring doubles rescaled to one shared exponent.
 */
using System;

internal sealed class DoubleDecomposer
{
    private const long HiddenBit = 0x10000000000000L;
    private const long SignificandMask = 0xFFFFFFFFFFFFFL;
    private const long ExponentMask = 0x7FF0000000000000L;
    private const int DenormalExponent = -1074;
    private const int ExponentBias = 1075;

    private static ExtendedNumber Decompose(long bits)
    {
        return new ExtendedNumber(GetSignificand(bits), GetExponent(bits));
    }

    public static ExtendedNumber Normalize(long bits)
    {
        long significand = GetSignificand(bits);
        int exponent = GetExponent(bits);
        // Subnormals lack the hidden bit, so shift until bit 52 is set; 11 more places then move
        // it to bit 63. Requires a nonzero magnitude.
        while ((significand & HiddenBit) == 0L)
        {
            significand <<= 1;
            exponent--;
        }
        significand <<= 11;
        exponent -= 11;
        return new ExtendedNumber(significand, exponent);
    }

    private static int GetExponent(long bits)
    {
        if (IsDenormal(bits))
        {
            // Subnormals share the scale of the smallest normal exponent field, 1 minus 1075.
            return DenormalExponent;
        }
        // The bias is 1023 plus 52 fraction bits, so the value is significand times two to this
        // exponent; 1.0 has field 1023, giving 2^52 times 2^-52.
        return (int)(LongExtensions.ShiftRightUnsigned(bits & ExponentMask, 52) & 0xFFFFFFFFL) - ExponentBias;
    }

    private static long GetSignificand(long bits)
    {
        long fraction = bits & SignificandMask;
        if (!IsDenormal(bits))
        {
            return fraction + HiddenBit;
        }
        return fraction;
    }

    private static bool IsDenormal(long bits)
    {
        return (bits & ExponentMask) == 0L;
    }

    /// <summary>
    /// Writes into the caller's lower and upper objects instead of returning new ones.
    /// </summary>
    public static void ComputeBoundaries(long bits, ExtendedNumber lower, ExtendedNumber upper)
    {
        ExtendedNumber value = Decompose(bits);
        bool significandIsHiddenBit = value.GetMantissa() == HiddenBit;

        // The upper midpoint is 2m+1 at half the unit spacing.
        upper.SetMantissa((value.GetMantissa() << 1) + 1L);
        upper.SetExponent(value.GetExponent() - 1);
        upper.Normalize();

        // At a power of two above the smallest exponent, the gap below is half as wide, so lower
        // uses 4m-1 at a quarter unit.
        if (significandIsHiddenBit && value.GetExponent() != DenormalExponent)
        {
            lower.SetMantissa((value.GetMantissa() << 2) - 1L);
            lower.SetExponent(value.GetExponent() - 2);
        }
        else
        {
            lower.SetMantissa((value.GetMantissa() << 1) - 1L);
            lower.SetExponent(value.GetExponent() - 1);
        }

        // The shift keeps lower's value while giving it upper's exponent.
        lower.SetMantissa(lower.GetMantissa() << (lower.GetExponent() - upper.GetExponent()));
        lower.SetExponent(upper.GetExponent());
    }
}
