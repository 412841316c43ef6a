/// <summary>
/// Abstract byte source; each subclass supplies the byte that GetByte returns.
/// </summary>
internal abstract class ByteProviderBase
{
    public abstract byte GetByte();
}
