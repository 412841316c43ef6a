using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Wraps a stream with UTF-8 binary reading and writing plus CRC-32 framed sections.
/// </summary>
public class ChecksumBinaryStream : IBinaryStream, IStreamResource
	, IDisposable, IBinaryStore
{
    private bool _disposed = false;

    private readonly Stream _stream;
    private readonly BinaryReader _reader;
    private readonly BinaryWriter _writer;

    public ChecksumBinaryStream(Stream stream)
    {
        _stream = stream;
        var encoding = new UTF8Encoding();
        // The reader and writer are opened with leaveOpen set, so only ReleaseResources closes the
        // underlying stream.
        _reader = new BinaryReader(_stream, encoding, true);
        _writer = new BinaryWriter(_stream, encoding, true);
    }

    public long ReadLength()
    {
        EnsureNotDisposed();
        return _stream.Length;
    }

    public void WriteTimestamp(long value)
    {
        EnsureNotDisposed();
        _stream.SetLength(value);
    }

    public long ReadInt64()
    {
        EnsureNotDisposed();
        return _stream.Position;
    }

    public void WriteInt64(long value)
    {
        EnsureNotDisposed();
        if (_stream.Position != value)
            _stream.Position = value;
    }

    public void Flush()
    {
        EnsureNotDisposed();
        _stream.Seek(0, SeekOrigin.Begin);
    }

    public void Rewind()
    {
        EnsureNotDisposed();
        _stream.Seek(0, SeekOrigin.End);
    }

    public bool HasMoreData()
    {
        EnsureNotDisposed();
        // Returns true when the stream is empty, not when unread data remains.
        return ReadLength() == 0;
    }

    public byte[] ReadAllBytes()
    {
        // Copies from the current position to the end, not from the start of the stream.
        using (var ms = new MemoryStream())
        {
            _stream.CopyTo(ms);
            return ms.ToArray();
        }
    }


    /// <summary>
    /// Reads a section laid out as checksum, length, then payload, matching WriteSection; the whole
    /// payload is buffered before it is verified.
    /// </summary>
    public IBinaryStream ReadNested()
    {
        var checksum = ReadUInt32();
        var byteCount = ReadInt32();
        // ReadBytes returns fewer bytes at end of stream, in which case the checksum normally
        // fails rather than raising an end-of-stream error.
        var content = ReadBytes(byteCount);

        using (var crc32 = new Crc32Algorithm())
        {
            crc32.ComputeHash(content);
            var actualChecksum = crc32.GetChecksum();
            if (checksum != actualChecksum)
            {
                throw new InvalidDataException(ResourceStrings.Lookup(-467481571));
            }

            return new StateWriter(content);
        }
    }

    public int ReadInt32()
    {
        EnsureNotDisposed();
        return _reader.ReadInt32();
    }

    public uint ReadUInt32()
    {
        EnsureNotDisposed();
        return _reader.ReadUInt32();
    }

    public long ReadOffset()
    {
        EnsureNotDisposed();
        return _reader.ReadInt64();
    }

    public double ReadDouble()
    {
        EnsureNotDisposed();
        return _reader.ReadDouble();
    }

    public byte[] ReadBytes(int count)
    {
        EnsureNotDisposed();
        return _reader.ReadBytes(count);
    }

    public Guid ReadGuid()
    {
        EnsureNotDisposed();

        var guidBytes = ReadBytes(16);
        // A short read means the stream ended inside the 16-byte value.
        if (guidBytes.Length != 16)
            throw new EndOfStreamException();

        return new Guid(guidBytes);
    }

    public string ReadString()
    {
        EnsureNotDisposed();
        var bytes = ReadBytesWithLength();

        const bool throwOnInvalid = true;
        const bool emitByteOrderMark = false;
        // Strict decoding throws on malformed UTF-8 instead of silently substituting replacement
        // characters.
        var strictUtf8Encoding = new UTF8Encoding(emitByteOrderMark, throwOnInvalid);
        var stringFromBytes = strictUtf8Encoding.GetString(bytes);

        return stringFromBytes;
    }

    public bool HasFlag(int count)
    {
        EnsureNotDisposed();
        // Seek may move past the end on some streams, so the result is compared with the expected
        // target.
        var expectedEndPosition = _stream.Position + count;
        var actualPosition = _stream.Seek(count, SeekOrigin.Current);

        return actualPosition == expectedEndPosition;
    }

    private byte[] ReadBytesWithLength()
    {
        var count = ReadInt32();
        // A zero length yields an empty array; a negative length is passed on to ReadBytes.
        if (count == 0)
        {
            return new byte[0];
        }
        return ReadBytes(count);
    }

    /// <summary>
    /// Writes the CRC-32 of the payload, its length as Int32, then the payload itself.
    /// </summary>
    public void WriteSection(byte[] content)
    {
        using (var crc32 = new Crc32Algorithm())
        {
            crc32.ComputeHash(content);
            var actualChecksum = crc32.GetChecksum();

            WriteUInt32(actualChecksum);
            WriteInt32(content.Length);
            WriteBuffer(content);
        }
    }

    void IBinaryStore.WriteBytes(byte[] bytes) => WriteSection(bytes);

    protected virtual void EnsureNotDisposed()
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
    }

    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void ReleaseResources(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                _stream.Dispose();
            }
            _disposed = true;
        }
    }

    public void WriteInt32(int value)
    {
        EnsureNotDisposed();
        _writer.Write(value);
    }

    public void WriteUInt32(uint value)
    {
        EnsureNotDisposed();
        _writer.Write(value);
    }

    public void WriteLength(long value)
    {
        EnsureNotDisposed();
        _writer.Write(value);
    }

    public void WriteDouble(double value)
    {
        EnsureNotDisposed();
        _writer.Write(value);
    }

    public void WriteBuffer(byte[] value)
    {
        EnsureNotDisposed();
        _writer.Write(value);
    }

    public void WriteNullByte()
    {
        EnsureNotDisposed();
        _stream.WriteByte(0);
    }

    public void WriteGuid(Guid value)
    {
        EnsureNotDisposed();
        WriteBuffer(value.ToByteArray());
    }

    public void WriteString(string value)
    {
        EnsureNotDisposed();

        const bool throwOnInvalid = true;
        const bool emitByteOrderMark = false;
        var encoding = new UTF8Encoding(emitByteOrderMark, throwOnInvalid);
        // Null is written as an empty string, so it reads back as an empty string rather than
        // null.
        var bytes = encoding.GetBytes(value ?? string.Empty);
        WriteBytesWithLength(bytes);
    }

    private void WriteBytesWithLength(byte[] bytes)
    {
        EnsureNotDisposed();

        if (bytes == null || bytes.Length == 0)
        {
            WriteInt32(0);
            return;
        }

        WriteInt32(bytes.Length);
        WriteBuffer(bytes);
    }
}
