/*
 * Reads a 32-bit key count from a record stream, then skips 190 bytes forward from the current
 * position.
 */
using System.IO;

public sealed class StreamOffsetReader : IKeyCounter
{
    private int _keyCount;

    public int GetKeyCount()
    {
        return _keyCount;
    }

    private void SetKeyCount(int keyCount)
    {
        _keyCount = keyCount;
    }

    public static StreamOffsetReader FromStream(RecordReader reader)
    {
        StreamOffsetReader streamOffsetReader = new StreamOffsetReader();
        streamOffsetReader.SetKeyCount(reader.ReadInt32());
        // The reader is left positioned just after the skipped bytes for whatever reads next.
        reader.Seek(190, SeekOrigin.Current);
        return streamOffsetReader;
    }
}
