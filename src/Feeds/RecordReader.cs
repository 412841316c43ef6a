using System;
using System.IO;
using System.Text;

/// <summary>
/// Reads the binary MetaStock files (ticker lists and price histories) field by field: little-endian
/// integers and fixed-width text fields padded with NULs or spaces. Each read moves on by the
/// field's width; Seek jumps over the gaps between fields.
/// </summary>
public sealed class RecordReader : IDisposable
{
    private readonly Stream _stream;
    private readonly BinaryReader _reader;

    public RecordReader(string path)
        : this(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
    {
    }

    public RecordReader(Stream stream)
    {
        _stream = stream;
        _reader = new BinaryReader(stream, Encoding.ASCII, leaveOpen: false);
    }

    public long Position => _stream.Position;

    public long Length => _stream.Length;

    public long Seek(long offset, SeekOrigin origin) => _stream.Seek(offset, origin);

    public int ReadInt32() => _reader.ReadInt32();

    public int ReadInt() => ReadInt32();

    public int ReadInteger() => ReadInt32();

    public uint ReadUInt32() => _reader.ReadUInt32();

    public uint ReadUInt() => ReadUInt32();

    /// <summary>A date stored as the integer yyyymmdd.</summary>
    public int ReadDate() => ReadInt32();

    public short ReadInt16() => _reader.ReadInt16();

    public float ReadSingle() => _reader.ReadSingle();

    public byte ReadByte() => _reader.ReadByte();

    /// <summary>
    /// A text field of the given width; the text ends at the first NUL and trailing spaces are
    /// dropped.
    /// </summary>
    public string ReadFixedString(int width)
    {
        byte[] bytes = _reader.ReadBytes(width);
        if (bytes.Length < width)
        {
            throw new EndOfStreamException();
        }
        int end = Array.IndexOf(bytes, (byte)0);
        return Encoding.ASCII.GetString(bytes, 0, end < 0 ? bytes.Length : end).TrimEnd(' ');
    }

    public string ReadString(int width) => ReadFixedString(width);

    public string ReadPaddedString(int width) => ReadFixedString(width);

    public string ReadShortString(int width) => ReadFixedString(width);

    public string ReadStoredValue(int width) => ReadFixedString(width);

    public void Dispose()
    {
        _reader.Dispose();
    }
}
