using System;

/// <summary>
/// Decimal division for the trade and income figures. A missing operand or a zero divisor gives
/// no figure (null), or the fallback the caller names, instead of an exception.
/// </summary>
public static class DecimalMath
{
    /// <summary>
    /// Returns null when either operand is missing or the divisor is zero. A quotient outside the
    /// decimal range still throws OverflowException.
    /// </summary>
    public static decimal? Divide(decimal? dividend, decimal? divisor)
    {
        if (!dividend.HasValue || !divisor.HasValue || divisor.Value == decimal.Zero)
        {
            return null;
        }

        return dividend.Value / divisor.Value;
    }

    /// <summary>
    /// Returns fallback when the divisor is zero. For example, 30 / 120 gives 0.25, and 30 / 0
    /// with a fallback of 1 gives 1.
    /// </summary>
    public static decimal Divide(decimal dividend, decimal divisor, decimal fallback)
    {
        if (divisor == decimal.Zero)
        {
            return fallback;
        }

        return dividend / divisor;
    }

    /// <summary>
    /// Like Divide, but a quotient outside the decimal range also gives null.
    /// </summary>
    public static decimal? SafeDivide(decimal? dividend, decimal? divisor)
    {
        return MathHelpers.InvokeOrFallback<decimal>(() => Divide(dividend, divisor), null);
    }

    /// <summary>
    /// The division behind Money's / operators: a missing amount, a zero divisor or an overflow
    /// gives a missing amount (null).
    /// </summary>
    public static decimal? SafeDivideDn(decimal? dividend, decimal? divisor)
    {
        return SafeDivide(dividend, divisor);
    }

    /// <summary>
    /// The part as a percentage of the total: 30 of 120 gives 25. A missing operand or a zero
    /// total gives null.
    /// </summary>
    public static decimal? GetPercentageOfTotal(decimal? part, decimal? total)
    {
        return MathHelpers.InvokeOrFallback<decimal>(() => Divide(part * 100m, total), null);
    }
}
