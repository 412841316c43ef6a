/// <summary>
/// Holds two integers with get and set pairs; GetByte always returns 4, whatever the two values
/// are.
/// </summary>
internal sealed class RangeState
    : ByteProviderBase
{
    private int firstValue;
    private int secondValue;

    public int GetFirstValue()
    {
        return this.firstValue;
    }

    public void SetFirstValue(int value)
    {
        this.firstValue = value;
    }

    public int GetSecondValue()
    {
        return this.secondValue;
    }

    public void SetSecondValue(int value)
    {
        this.secondValue = value;
    }

    public override byte GetByte()
    {
        return 4;
    }
}
