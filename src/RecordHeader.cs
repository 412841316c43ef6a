/// <summary>
/// Holds six record-header fields: position and length as signed ints, and checksum, flags,
/// timestamp and version as unsigned ints. They sit behind plain getter and setter pairs with no
/// checks, so any value, including a negative position or length, is stored as given.
/// </summary>
sealed internal class RecordHeader
{
    private int position;
    private int length;
    private uint checksum;
    private uint flags;
    private uint timestamp;
    private uint version;

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        position = value;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public uint GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(uint value)
    {
        timestamp = value;
    }

    public uint GetVersion()
    {
        return version;
    }

    public void SetVersion(uint value)
    {
        version = value;
    }
}
