/// <summary>
/// A type paired with an attribute read from it (null when the type does not carry it).
/// </summary>
public sealed class TypeAttributeEntry<TKey, TValue>
{
    private readonly TKey key;
    private readonly TValue value;

    public TypeAttributeEntry(TKey key, TValue value)
    {
        this.key = key;
        this.value = value;
    }

    public TKey GetKey() => key;

    public TValue GetValue() => value;
}
