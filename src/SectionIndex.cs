/// <summary>
/// Reads a section header from the reader's current position and advances the reader past it. Keeps
/// a first index and a byte length derived from the identity's priority.
/// </summary>
public sealed class SectionIndex
{
    private int firstIndex;

    public int GetFirstIndex()
    {
        return firstIndex;
    }

    private void SetFirstIndex(int value)
    {
        firstIndex = value;
    }

    private int byteLength;

    public int GetByteLength()
    {
        return byteLength;
    }

    private void SetByteLength(int value)
    {
        byteLength = value;
    }

    public static SectionIndex ReadFrom(RecordReader reader, ITickerIdentity identity)
    {
        SectionIndex self = new SectionIndex();

        reader.Seek(2, System.IO.SeekOrigin.Current);
        // Stores the value read minus one, so a read of 5 gives 4.
        self.SetFirstIndex(reader.ReadInt32() - 1);

        // With priority 3, this skips 8 bytes and records a length of 12.
        reader.Seek((identity.GetPriority() - 1) * 4, System.IO.SeekOrigin.Current);
        self.SetByteLength(identity.GetPriority() * 4);

        return self;
    }
}
