/// <summary>
/// Mutable holder for one int, starting at zero.
/// </summary>
internal sealed class IntHolder
{
    private int value;

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }
}
