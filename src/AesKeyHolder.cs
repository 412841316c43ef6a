/*
 * Holds key bytes after rejecting null, empty or lengths that are not a multiple of 16.
 */
using System;

public sealed class AesKeyHolder
{
    internal readonly byte[] KeyBytes;

    private AesKeyHolder(byte[] keyBytes)
    {
        if (keyBytes == null || keyBytes.Length == 0)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-467616529), ResourceStrings.Lookup(-467616614));
        }

        // Integer division truncates: 20 bytes gives 20/16*16 = 16, not 20, so it throws.
        if (keyBytes.Length / 16 * 16 != keyBytes.Length)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-467616623) + 16);
        }

        KeyBytes = keyBytes;
    }
}
