using System.Runtime.CompilerServices;

/// <summary>
/// Extensions for <see cref="long"/> values.
/// </summary>
internal static class LongExtensions
{
    /// <summary>
    /// Shifts the value right, filling with zero bits.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="count">The number of bits.</param>
    /// <returns>The shifted value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long ShiftRightUnsigned(this long value, int count)
    {
        // Casting to ulong makes the shift fill with zero bits, not sign bits. For example, -1
        // shifted by 60 gives 15.
        return (long)((ulong)value >> count);
    }
}
