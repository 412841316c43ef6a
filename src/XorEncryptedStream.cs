/*
 * Wraps another stream and XORs every byte read or written with a key byte derived from the seed
 * and the byte's absolute position. Because the key depends only on position, the same transform
 * both encodes and decodes, and data stays aligned after seeking. All other members pass straight
 * through to the inner stream.
 */
using System;
using System.IO;

/// <summary>
/// Stream decorator that applies or decodes a simple shared secret XOR cipher.
/// </summary>
internal sealed class XorEncryptedStream : StreamBase
{
    private readonly int _seed;
    private readonly Stream _contents;

    public XorEncryptedStream(Stream contents, int seed)
    {
        _contents = contents;
        _seed = seed ^ unchecked((int)0xDEADDE4D);
    }

    public Stream GetInnerStream()
    {
        return _contents;
    }

    public override bool CanRead => GetInnerStream().CanRead;
    public override bool CanSeek => GetInnerStream().CanSeek;
    public override bool CanWrite => GetInnerStream().CanWrite;

    public override void Flush2()
    {
        GetInnerStream().Flush();
    }

    public override long Length => GetInnerStream().Length;

    public override long Position
    {
        get => GetInnerStream().Position;
        set => GetInnerStream().Position = value;
    }

    private byte XorKeyFor(byte value, uint position)
    {
        // Only the low byte of seed XOR position counts, so the key repeats every 256 bytes. For
        // example, a seed low byte of 0x10 at position 3 gives key 0x13, which turns 0x41 into
        // 0x52.
        var key = unchecked((byte)(_seed ^ (int)position));
        return unchecked((byte)(value ^ key));
    }

    public override void Write2(byte[] buffer, int offset, int count)
    {
        // The position is taken before writing, and the result goes into a fresh buffer so the
        // caller's data stays untouched.
        var pos = (uint)Position;
        var realBuffer = new byte[count];
        for (var i = 0u; i < count; ++i)
        {
            realBuffer[i] = XorKeyFor(buffer[i + offset], pos + i);
        }
        GetInnerStream().Write(realBuffer, 0, count);
    }

    public override int Read2(byte[] buffer, int offset, int count)
    {
        var pos = (uint)Position;
        var readBytes = GetInnerStream().Read(buffer, offset, count);
        var end = offset + readBytes;
        // Only the bytes actually read are decoded, and they are decoded in place.
        for (var i = offset; i < end; ++i)
        {
            buffer[i] = XorKeyFor(buffer[i], pos++);
        }
        return readBytes;
    }

    public override long Seek2(long offset, int origin)
    {
        SeekOrigin seekOrigin;
        switch (origin)
        {
            case 0:
                seekOrigin = SeekOrigin.Begin;
                break;
            case 1:
                seekOrigin = SeekOrigin.Current;
                break;
            case 2:
                seekOrigin = SeekOrigin.End;
                break;
            default:
                // Any origin outside 0 to 2 is rejected.
                throw new ArgumentException();
        }
        return GetInnerStream().Seek(offset, seekOrigin);
    }

    public override void SetLength(long value)
    {
        GetInnerStream().SetLength(value);
    }
}
