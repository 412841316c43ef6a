/*
 * Fills a new array of count bytes from the cryptographic generator, disposing of the generator in
 * finally; a count of zero gives an empty array.
 */
using System;
using System.Security.Cryptography;

internal sealed class RandomBytesGenerator
{
    public static byte[] GenerateRandomBytes(int count)
    {
        byte[] data = new byte[count];
        RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();

        try
        {
            provider.GetBytes(data);
        }
        finally
        {
            ((IDisposable)provider).Dispose();
        }

        return data;
    }
}
