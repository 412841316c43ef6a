using System;

/// <summary>
/// Averages, ratios and compounding for the trade list statistics. The Safe members give null
/// where the plain ones would fail.
/// </summary>
public static class AverageCalculator
{
    /// <summary>
    /// Returns null when either operand is missing or the divisor is zero.
    /// </summary>
    public static decimal? Divide(decimal? dividend, decimal? divisor)
    {
        return DecimalMath.Divide(dividend, divisor);
    }

    /// <summary>
    /// An average or share: total / count. No count, a missing total or an overflow gives null.
    /// For example, 3 of 12 gives 0.25.
    /// </summary>
    public static decimal? SafeDivide(decimal? dividend, decimal? divisor)
    {
        return DecimalMath.SafeDivide(dividend, divisor);
    }

    /// <summary>
    /// Raises value to exponent through double arithmetic: 1.21 to the power 0.5 gives 1.1. A
    /// result with no decimal form (too large, or a negative base with a fractional exponent)
    /// throws OverflowException.
    /// </summary>
    public static decimal Pow(decimal value, decimal exponent)
    {
        return Convert.ToDecimal(Math.Pow(Convert.ToDouble(value), Convert.ToDouble(exponent)));
    }

    /// <summary>
    /// Like Pow, but a result with no decimal form gives null.
    /// </summary>
    public static decimal? SafePow(decimal value, decimal exponent)
    {
        return MathHelpers.InvokeOrFallback<decimal>(() => Pow(value, exponent), null);
    }

    /// <summary>
    /// Profit or loss as a fraction of the assets committed: 50 on 200 gives 0.25. A missing
    /// operand, no assets or an overflow gives null.
    /// </summary>
    public static decimal? GetPercentProfitLossFromAssets(decimal? profitLoss, decimal? assets)
    {
        return DecimalMath.SafeDivide(profitLoss, assets);
    }
}
