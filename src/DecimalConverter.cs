/*
 * Converts a double to a nullable decimal, returning null where Convert.ToDecimal throws
 * OverflowException, as for values beyond decimal's range, infinity or NaN; the two methods have
 * identical bodies.
 */
using System;
using System.Runtime.CompilerServices;

public sealed class DecimalConverter
{
    #region Public Method(s)

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static decimal? ToNullableDecimal(double value)
    {
        try
        {
            return Convert.ToDecimal(value);
        }
        catch (OverflowException)
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static decimal? ToNullableDecimalSafe(double value)
    {
        try
        {
            return Convert.ToDecimal(value);
        }
        catch (OverflowException)
        {
            return null;
        }
    }

    #endregion Public Method(s)
}
