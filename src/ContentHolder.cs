/// <summary>
/// Holds one value. Its type only serves as the key under which SetProperty caches a property
/// name, so each property that passes one must use a holder type of its own.
/// </summary>
internal sealed class ContentHolder<T>
{
    private readonly T value;

    public ContentHolder(T value)
    {
        this.value = value;
    }

    public T Value => this.value;
}
