/*
 * Stream wrapper that XORs each byte with a mask built from the key and that byte's stream
 * position on Read and Write, passing every other member straight to the inner stream. Because XOR
 * undoes itself, reading bytes back at the same positions with the same key restores what was
 * written.
 */
using System;
using System.IO;

internal sealed class XorStream : Stream
{
    private readonly int key;
    private Stream innerStream;

    public XorStream(Stream stream, int key)
    {
        SetInnerStream(stream);
        this.key = key;
    }

    public Stream GetInnerStream()
    {
        return innerStream;
    }

    private void SetInnerStream(Stream stream)
    {
        innerStream = stream;
    }

    public override bool CanRead
    {
        get { return GetInnerStream().CanRead; }
    }

    public override bool CanSeek
    {
        get { return GetInnerStream().CanSeek; }
    }

    public override bool CanWrite
    {
        get { return GetInnerStream().CanWrite; }
    }

    public override void Flush()
    {
        GetInnerStream().Flush();
    }

    public override long Length
    {
        get { return GetInnerStream().Length; }
    }

    public override long Position
    {
        get { return GetInnerStream().Position; }
        set { GetInnerStream().Position = value; }
    }

    private byte Transform(byte value, long position)
    {
        // The mask is the low byte of the key OR'd with the position; key 0x10 at position 3 gives
        // mask 0x13, so 0x41 becomes 0x52.
        byte mask = (byte)((uint)key | position);
        return (byte)(value ^ mask);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Encoding into a copy leaves the caller's buffer unchanged.
        byte[] encoded = new byte[count];
        Buffer.BlockCopy(buffer, offset, encoded, 0, count);
        long position = Position;
        for (int i = 0; i < count; i++)
        {
            encoded[i] = Transform(encoded[i], position + i);
        }
        GetInnerStream().Write(encoded, 0, count);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // The position is taken before the inner read advances it, so each byte is transformed
        // with the position it was stored at.
        long position = Position;
        byte[] raw = new byte[count];
        int read = GetInnerStream().Read(raw, 0, count);
        for (int i = 0; i < read; i++)
        {
            buffer[i + offset] = Transform(raw[i], position + i);
        }
        return read;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return GetInnerStream().Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        GetInnerStream().SetLength(value);
    }
}
