/*
 * Turns an integer value and a 64-bit salt into one encrypted block. Both are written as
 * big-endian bytes. The salt feeds a FallbackDeriveBytes fill and also serves as the TeaCipher
 * key, and the caller's IBlockCipher makes the final transform. EncryptObject is the entry point,
 * and EncryptBytes can be called directly with ready-made arrays.
 */
using System;

internal static class CipherHelper
{
    public static byte[] EncryptObject(object value, UInt64 salt, IBlockCipher cipher)
    {
        byte[] lengthBytes = ToBytes(value);
        byte[] hashBytes = ToBytes(salt);
        return EncryptBytes(lengthBytes, hashBytes, cipher);
    }
    public static byte[] EncryptBytes(byte[] lengthBytes, byte[] hashBytes, IBlockCipher key)
    {
        int length = GetLength(lengthBytes.Length);
        // The derived fill is as long as the cipher's input block, which must be at least 8 bytes
        // for the clear and copy below to fit.
        byte[] lengthHash = new FallbackDeriveBytes(lengthBytes, hashBytes, length).GetBytes(key.GetInputBlockSize());
        Array.Clear(lengthHash, 0, 8);
        // Right-aligns the value in the first 8 bytes with zero padding on the left, so a 4-byte
        // int lands in bytes 4 to 7. Inputs longer than 8 bytes give a negative offset, so only
        // ToBytes output fits here.
        Buffer.BlockCopy(lengthBytes, 0, lengthHash, 8 - lengthBytes.Length, lengthBytes.Length);
        // Only whole 4-byte words are encrypted: with a 10-byte block, 10 / 4 * 4 = 8 bytes are
        // processed and the last 2 keep their derived values.
        TeaCipher.Encrypt(lengthHash, 0, lengthHash.Length / 4 * 4, hashBytes);
        byte[] hash = new byte[key.GetOutputBlockSize()];
        key.TransformBlock(lengthHash, 0, lengthHash.Length, hash, 0);
        return hash;
    }
    /// <summary>
    /// Values shorter than 8 bytes (the 4-byte forms) give 200 and 8-byte values give 1; the result
    /// is the third FallbackDeriveBytes argument.
    /// </summary>
    static int GetLength(int length)
    {
        if (length < 8)
            return 200;
        return 1;
    }
    /// <summary>
    /// Only int, uint, long and ulong are accepted, as 4 or 8 bytes; any other type or null throws
    /// InvalidOperationException.
    /// </summary>
    public static byte[] ToBytes(object o)
    {
        switch (o)
        {
            case int i:
                return ToBytes(i);
            case uint u:
                return ToBytes(u);
            case long l:
                return ToBytes(l);
            case ulong l:
                return ToBytes(l);
        }
        throw new InvalidOperationException();
    }
    /// <summary>
    /// Writes big-endian, most significant byte first, so 0x01020304 becomes 01 02 03 04. Each cast
    /// keeps only the low byte, so sign extension of negative values never reaches the output.
    /// </summary>
    static byte[] ToBytes(int value)
    {
        byte[] hash = new byte[4];
        hash[3] = (byte)value;
        hash[2] = (byte)(value >>= 8);
        hash[1] = (byte)(value >>= 8);
        hash[0] = (byte)(value >>= 8);
        return hash;
    }
    static byte[] ToBytes(uint value)
    {
        byte[] hash = new byte[4];
        hash[3] = (byte)value;
        hash[2] = (byte)(value >>= 8);
        hash[1] = (byte)(value >>= 8);
        hash[0] = (byte)(value >>= 8);
        return hash;
    }
    /// <summary>
    /// Same big-endian layout as the 4-byte forms, spread over 8 bytes.
    /// </summary>
    static byte[] ToBytes(long value)
    {
        byte[] hash = new byte[8];
        hash[7] = (byte)value;
        hash[6] = (byte)(value >>= 8);
        hash[5] = (byte)(value >>= 8);
        hash[4] = (byte)(value >>= 8);
        hash[3] = (byte)(value >>= 8);
        hash[2] = (byte)(value >>= 8);
        hash[1] = (byte)(value >>= 8);
        hash[0] = (byte)(value >>= 8);
        return hash;
    }
    static byte[] ToBytes(ulong value)
    {
        byte[] hash = new byte[8];
        hash[7] = (byte)value;
        hash[6] = (byte)(value >>= 8);
        hash[5] = (byte)(value >>= 8);
        hash[4] = (byte)(value >>= 8);
        hash[3] = (byte)(value >>= 8);
        hash[2] = (byte)(value >>= 8);
        hash[1] = (byte)(value >>= 8);
        hash[0] = (byte)(value >>= 8);
        return hash;
    }
}
