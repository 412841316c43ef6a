/// <summary>
/// Writer that emits binary content and metadata and reports its position, length and capacity.
/// </summary>
public interface IStreamWriter
{
    void WriteBinary(IBinaryStream stream);
    void WriteMetadata(IBinaryStore store);
    long GetPosition();
    long GetLength();
    long GetCapacity();
}
