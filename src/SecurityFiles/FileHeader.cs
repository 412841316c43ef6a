using System.IO;

/// <summary>
/// The header of the user master file: a 32-bit key count followed by skipped bytes, like the
/// other master headers (MasterFileHeader, StreamOffsetReader). After Read the reader is positioned
/// just past the header, at the first record.
/// </summary>
public sealed class FileHeader : IKeyCounter
{
    private const int HeaderSize = 150;

    private int _keyCount;

    public int GetKeyCount()
    {
        return _keyCount;
    }

    public static FileHeader Read(RecordReader reader)
    {
        var header = new FileHeader();
        header._keyCount = reader.ReadInt32();
        reader.Seek(HeaderSize - 4, SeekOrigin.Current);
        return header;
    }
}
