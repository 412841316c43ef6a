using System.IO;

/// <summary>
/// The file behind a time series store: a binary stream over the file at the path (created when
/// missing), with its size, position and truncation under the names the store uses.
/// </summary>
public sealed class MemoryMappedViewAccessor : ChecksumBinaryStream
{
    public MemoryMappedViewAccessor(string path)
        : base(new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
    {
    }

    /// <summary>
    /// True for a file with no bytes yet.
    /// </summary>
    public bool IsEmpty()
    {
        return HasMoreData();
    }

    public long GetSize()
    {
        return ReadLength();
    }

    public void SetPosition(long position)
    {
        WriteInt64(position);
    }

    /// <summary>
    /// Cuts the file to the given length.
    /// </summary>
    public void Truncate(long length)
    {
        WriteTimestamp(length);
    }
}
