/*
 * Computes SHA-1 digests incrementally. Input bytes are grouped into big-endian 32-bit words, and
 * each word goes into the first 16 slots of an 80-word schedule. Every sixteenth word triggers
 * ProcessWords, which runs the 80 rounds and folds the result into the five state words. Finish
 * pads the message and appends its bit length. FinalizeHash writes the 20-byte digest and then
 * resets, so one instance can hash message after message. Clone and CopyFrom copy the full state,
 * which lets a caller fork a partly hashed prefix.
 */
using System;

internal sealed class Sha1Hasher
{
    private const uint Round1Constant = 0x5A827999;
    private const uint Round2Constant = 0x6ED9EBA1;
    private const uint Round3Constant = 0x8F1BBCDC;
    private const uint Round4Constant = 0xCA62C1D6;

    /// <summary>
    /// Holds the bytes of a word that is not yet complete; _wordBufferOffset counts how many of its
    /// 4 bytes are filled.
    /// </summary>
    private byte[] _wordBuffer;
    private int _wordBufferOffset;
    private long _byteCount;
    private uint _h1;
    private uint _h2;
    private uint _h3;
    private uint _h4;
    private uint _h5;
    private int _wordOffset;
    /// <summary>
    /// Slots 0 to 15 take message words; slots 16 to 79 are the expansion, recomputed for every
    /// block.
    /// </summary>
    private uint[] _words = new uint[80];

    public Sha1Hasher()
    {
        _wordBuffer = new byte[4];
        Reset();
    }

    public Sha1Hasher(Sha1Hasher other)
    {
        CopyState(other);
    }

    public void WriteByte(byte input)
    {
        _wordBuffer[_wordBufferOffset++] = input;
        if (_wordBufferOffset == _wordBuffer.Length)
        {
            ProcessBlock(_wordBuffer, 0);
            _wordBufferOffset = 0;
        }
        _byteCount++;
    }

    public void Write(byte[] input, int offset, int length)
    {
        // A negative length counts as zero, so the call consumes nothing.
        length = Math.Max(0, length);
        int index = 0;
        // Completes a partly filled word first. If the input runs out before the word is complete,
        // the buffer stays partial and no word-aligned pass follows.
        if (_wordBufferOffset != 0)
        {
            while (index < length)
            {
                _wordBuffer[_wordBufferOffset++] = input[offset + index++];
                if (_wordBufferOffset == 4)
                {
                    ProcessBlock(_wordBuffer, 0);
                    _wordBufferOffset = 0;
                    break;
                }
            }
        }
        // Rounds the remaining count down to a multiple of 4, so whole words are read straight
        // from the input. Example: with 2 bytes buffered and length 7, two bytes finish the word,
        // limit = ((7 - 2) & ~3) + 2 = 6, bytes 2 to 5 form one word, and byte 6 is buffered.
        int limit = ((length - index) & ~3) + index;
        for (; index < limit; index += 4)
        {
            ProcessBlock(input, offset + index);
        }
        while (index < length)
        {
            _wordBuffer[_wordBufferOffset++] = input[offset + index++];
        }
        _byteCount += length;
    }

    public void Finish()
    {
        // The bit length is captured first because the WriteByte calls below also raise
        // _byteCount.
        long bitLength = _byteCount << 3;
        WriteByte(128);
        // Zero bytes only complete the current word. The later padding words are already zero,
        // because ProcessWords and Reset clear slots 0 to 15.
        while (_wordBufferOffset != 0)
        {
            WriteByte(0);
        }
        WriteLength(bitLength);
        ProcessWords();
    }

    public int HashBlockSize()
    {
        return 64;
    }

    /// <summary>
    /// Afterwards the two hashers share no arrays. In the copy constructor, _words already exists
    /// from its field initializer.
    /// </summary>
    private void CopyState(Sha1Hasher other)
    {
        _wordBuffer = new byte[other._wordBuffer.Length];
        Buffer.BlockCopy(other._wordBuffer, 0, _wordBuffer, 0, other._wordBuffer.Length);
        _wordBufferOffset = other._wordBufferOffset;
        _byteCount = other._byteCount;
        _h1 = other._h1;
        _h2 = other._h2;
        _h3 = other._h3;
        _h4 = other._h4;
        _h5 = other._h5;
        Array.Copy(other._words, 0, _words, 0, other._words.Length);
        _wordOffset = other._wordOffset;
    }

    public int HashSize()
    {
        return 20;
    }

    /// <summary>
    /// Reads four bytes as one big-endian word and leaves _byteCount alone; only Write and
    /// WriteByte update it.
    /// </summary>
    public void ProcessBlock(byte[] input, int offset)
    {
        _words[_wordOffset] = ReadUInt32BigEndian(input, offset);
        if (++_wordOffset == 16)
        {
            ProcessWords();
        }
    }

    public void WriteLength(long bitLength)
    {
        // If slot 14 is already taken, the current block is processed first and the length goes
        // into a fresh block. Example: 56 bytes fill 14 words, and the pad byte plus three zeros
        // make a 15th, so an extra block is needed.
        if (_wordOffset > 14)
        {
            ProcessWords();
        }
        _words[14] = (uint)((ulong)bitLength >> 32);
        _words[15] = (uint)bitLength;
    }

    /// <summary>
    /// The output needs 20 bytes from offset. Because of the reset, a second call returns the
    /// digest of an empty message.
    /// </summary>
    public int FinalizeHash(byte[] output, int offset)
    {
        Finish();
        WriteUInt32BigEndian(_h1, output, offset);
        WriteUInt32BigEndian(_h2, output, offset + 4);
        WriteUInt32BigEndian(_h3, output, offset + 8);
        WriteUInt32BigEndian(_h4, output, offset + 12);
        WriteUInt32BigEndian(_h5, output, offset + 16);
        Reset();
        return 20;
    }

    public void Reset()
    {
        _byteCount = 0L;
        _wordBufferOffset = 0;
        Array.Clear(_wordBuffer, 0, _wordBuffer.Length);
        _h1 = 0x67452301;
        _h2 = 0xEFCDAB89;
        _h3 = 0x98BADCFE;
        _h4 = 0x10325476;
        _h5 = 0xC3D2E1F0;
        _wordOffset = 0;
        Array.Clear(_words, 0, _words.Length);
    }

    /// <summary>
    /// For each bit, u picks v where it is 1 and w where it is 0; this function is used in rounds 0
    /// to 19.
    /// </summary>
    private static uint Choose(uint u, uint v, uint w)
    {
        return (u & v) | (~u & w);
    }

    private static uint Parity(uint u, uint v, uint w)
    {
        return u ^ v ^ w;
    }

    /// <summary>
    /// For each bit, returns the value held by at least two of the inputs; this function is used in
    /// rounds 40 to 59.
    /// </summary>
    private static uint Majority(uint u, uint v, uint w)
    {
        return (u & v) | (u & w) | (v & w);
    }

    private void ProcessWords()
    {
        // Each schedule word is the XOR of four earlier words, rotated left by one bit.
        for (int i = 16; i < 80; i++)
        {
            uint t = _words[i - 3] ^ _words[i - 8] ^ _words[i - 14] ^ _words[i - 16];
            _words[i] = t << 1 | t >> 31;
        }

        uint a = _h1;
        uint b = _h2;
        uint c = _h3;
        uint d = _h4;
        uint e = _h5;
        int index = 0;

        // Each pass runs five rounds. Rather than shifting a through e after every round, the code
        // rotates their roles, so they line up again after five rounds; four passes make this
        // stage's 20 rounds.
        for (int j = 0; j < 4; j++)
        {
            e += (a << 5 | a >> 27) + Choose(b, c, d) + _words[index++] + Round1Constant;
            b = b << 30 | b >> 2;
            d += (e << 5 | e >> 27) + Choose(a, b, c) + _words[index++] + Round1Constant;
            a = a << 30 | a >> 2;
            c += (d << 5 | d >> 27) + Choose(e, a, b) + _words[index++] + Round1Constant;
            e = e << 30 | e >> 2;
            b += (c << 5 | c >> 27) + Choose(d, e, a) + _words[index++] + Round1Constant;
            d = d << 30 | d >> 2;
            a += (b << 5 | b >> 27) + Choose(c, d, e) + _words[index++] + Round1Constant;
            c = c << 30 | c >> 2;
        }

        for (int j = 0; j < 4; j++)
        {
            e += (a << 5 | a >> 27) + Parity(b, c, d) + _words[index++] + Round2Constant;
            b = b << 30 | b >> 2;
            d += (e << 5 | e >> 27) + Parity(a, b, c) + _words[index++] + Round2Constant;
            a = a << 30 | a >> 2;
            c += (d << 5 | d >> 27) + Parity(e, a, b) + _words[index++] + Round2Constant;
            e = e << 30 | e >> 2;
            b += (c << 5 | c >> 27) + Parity(d, e, a) + _words[index++] + Round2Constant;
            d = d << 30 | d >> 2;
            a += (b << 5 | b >> 27) + Parity(c, d, e) + _words[index++] + Round2Constant;
            c = c << 30 | c >> 2;
        }

        for (int j = 0; j < 4; j++)
        {
            e += (a << 5 | a >> 27) + Majority(b, c, d) + _words[index++] + Round3Constant;
            b = b << 30 | b >> 2;
            d += (e << 5 | e >> 27) + Majority(a, b, c) + _words[index++] + Round3Constant;
            a = a << 30 | a >> 2;
            c += (d << 5 | d >> 27) + Majority(e, a, b) + _words[index++] + Round3Constant;
            e = e << 30 | e >> 2;
            b += (c << 5 | c >> 27) + Majority(d, e, a) + _words[index++] + Round3Constant;
            d = d << 30 | d >> 2;
            a += (b << 5 | b >> 27) + Majority(c, d, e) + _words[index++] + Round3Constant;
            c = c << 30 | c >> 2;
        }

        for (int j = 0; j < 4; j++)
        {
            e += (a << 5 | a >> 27) + Parity(b, c, d) + _words[index++] + Round4Constant;
            b = b << 30 | b >> 2;
            d += (e << 5 | e >> 27) + Parity(a, b, c) + _words[index++] + Round4Constant;
            a = a << 30 | a >> 2;
            c += (d << 5 | d >> 27) + Parity(e, a, b) + _words[index++] + Round4Constant;
            e = e << 30 | e >> 2;
            b += (c << 5 | c >> 27) + Parity(d, e, a) + _words[index++] + Round4Constant;
            d = d << 30 | d >> 2;
            a += (b << 5 | b >> 27) + Parity(c, d, e) + _words[index++] + Round4Constant;
            c = c << 30 | c >> 2;
        }

        _h1 += a;
        _h2 += b;
        _h3 += c;
        _h4 += d;
        _h5 += e;
        // Clearing slots 0 to 15 gives Finish its zero padding; slots 16 to 79 are rewritten by
        // the next expansion.
        _wordOffset = 0;
        Array.Clear(_words, 0, 16);
    }

    private static void WriteUInt32BigEndian(uint value, byte[] output, int offset)
    {
        output[offset] = (byte)(value >> 24);
        output[offset + 1] = (byte)(value >> 16);
        output[offset + 2] = (byte)(value >> 8);
        output[offset + 3] = (byte)value;
    }

    private static uint ReadUInt32BigEndian(byte[] input, int offset)
    {
        return (uint)(input[offset] << 24 | input[offset + 1] << 16 | input[offset + 2] << 8 | input[offset + 3]);
    }

    public Sha1Hasher Clone()
    {
        return new Sha1Hasher(this);
    }

    public void CopyFrom(Sha1Hasher other)
    {
        CopyState(other);
    }
}
