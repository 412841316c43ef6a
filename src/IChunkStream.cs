/// <summary>
/// Chunked byte I/O: write from an offset, read into a buffer, describe, close.
/// </summary>
internal interface IChunkStream {
    void Close();
    string GetDescription();

    int WriteChunk(byte[] value, int offset);

    int ReadChunk(byte[] value);
}
