/*
 * Encrypts a byte range in place with a block cipher that works on 32-bit words. Encrypt checks
 * the range and key, packs the bytes and the key into little-endian words, mixes the words in
 * EncryptBlock and writes them back over the same bytes.
 */
using System;

internal static class TeaCipher
{
    private static uint Mix(uint sum, uint y, uint z, int position, uint e, uint[] key)
    {
        return ((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4)) ^ ((sum ^ y) + (key[(position & 3) ^ (int)e] ^ z));
    }

    public static void Encrypt(byte[] data, int offset, int length, byte[] key)
    {
        if (data.Length == 0)
        {
            return;
        }

        // The range must fit inside data, hold whole 4-byte words and span at least two words,
        // e.g. 8, 12 or 16 bytes.
        if (offset + length > data.Length || length % 4 != 0 || length < 8)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-467465181));
        }

        if (key == null || key.Length > 16)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467465154));
        }

        var words = new uint[length / 4];
        ToUInt32Array(data, offset, length, words, 0);

        // Key bytes fill at most these four words; a key shorter than 16 bytes leaves the later
        // words zero.
        var keyWords = new uint[4];
        ToUInt32Array(key, 0, key.Length, keyWords, 0);

        EncryptBlock(words, keyWords);

        FromUInt32Array(words, 0, words.Length, data, offset);
    }

    private static void EncryptBlock(uint[] values, uint[] key)
    {
        var last = values.Length - 1;

        if (last < 1)
        {
            return;
        }

        var z = values[last];
        uint sum = 0u;
        uint y;
        // Fewer words get more rounds: 2 words give 6 + 52 / 2 = 32 rounds, 3 words give 6 + 17 =
        // 23.
        var rounds = 6 + 52 / (last + 1);
        int position;

        while (0 < rounds--)
        {
            sum += 2654435769u;
            var e = sum >> 2 & 3u;

            // Each word is raised by a mix of its right neighbour y and the freshly updated left
            // value z; the last word wraps round to use values[0] as y.
            for (position = 0; position < last; position++)
            {
                y = values[position + 1];
                values[position] += Mix(sum, y, z, position, e, key);
                z = values[position];
            }

            y = values[0];
            values[last] += Mix(sum, y, z, position, e, key);
            z = values[last];
        }
    }

    private static uint[] ToUInt32Array(byte[] source, int offset, int length, uint[] target, int targetOffset)
    {
        if (offset + length > source.Length)
        {
            throw new ArgumentException();
        }

        var count = length / 4;

        if (targetOffset + count > target.Length)
        {
            throw new ArgumentException();
        }

        var end = offset + length;

        for (var i = offset; i < end; i += 4)
        {
            // Little-endian packing: bytes 01 02 03 04 become 0x04030201.
            target[targetOffset + (i - offset) / 4] = source[i] | (uint)source[i + 1] << 8 | (uint)source[i + 2] << 16 | (uint)source[i + 3] << 24;
        }

        return target;
    }

    private static void FromUInt32Array(uint[] source, int offset, int count, byte[] target, int targetOffset)
    {
        if (offset + count > source.Length)
        {
            throw new ArgumentException();
        }

        var byteCount = count * 4;

        if (targetOffset + byteCount > target.Length)
        {
            throw new ArgumentException();
        }

        var end = targetOffset + byteCount;

        for (var i = targetOffset; i < end; i += 4)
        {
            var value = source[(i - targetOffset) / 4 + offset];
            target[i] = (byte)value;
            target[i + 1] = (byte)(value >> 8);
            target[i + 2] = (byte)(value >> 16);
            target[i + 3] = (byte)(value >> 24);
        }
    }
}
