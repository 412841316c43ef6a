/// <summary>
/// Plain holder for one record's version, length and payload; nothing checks that the length
/// matches the payload.
/// </summary>
internal sealed class HeaderInfo
{
    private byte version;
    private int length;
    private ByteProviderBase payload;

    public byte GetVersion()
    {
        return this.version;
    }

    public void SetVersion(byte value)
    {
        this.version = value;
    }

    public int GetLength()
    {
        return this.length;
    }

    public void SetLength(int value)
    {
        this.length = value;
    }

    public ByteProviderBase GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(ByteProviderBase value)
    {
        this.payload = value;
    }
}
