public sealed class MasterFileHeader : IKeyCounter
{
    private int count;

    public int GetKeyCount()
    {
        return this.count;
    }

    private void SetKeyCount(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Reads the key count, then skips the rest of the header so the reader ends at the first
    /// record.
    /// </summary>
    public static MasterFileHeader ReadHeader(RecordReader reader)
    {
        var instance = new MasterFileHeader();

        instance.SetKeyCount(reader.ReadInt32());
        // The remaining 52 header bytes are skipped unread; the header spans 56 bytes in all.
        reader.Seek(52, System.IO.SeekOrigin.Current);

        return instance;
    }
}
