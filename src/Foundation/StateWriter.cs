using System.IO;

/// <summary>
/// Binary stream over an in-memory buffer: empty for writing a payload (read back with ReadAllBytes),
/// or over a verified payload for reading it.
/// </summary>
public sealed class StateWriter : ChecksumBinaryStream
{
    public StateWriter()
        : base(new MemoryStream())
    {
    }

    public StateWriter(byte[] content)
        : base(new MemoryStream(content))
    {
    }
}
