/// <summary>
/// Holds one value. Its type only serves as the key under which SetProperty caches a property
/// name, so each property that passes one must use a holder type of its own.
/// </summary>
internal sealed class GetterBinding<T>
{
    private readonly T value;

    public GetterBinding(T value)
    {
        this.value = value;
    }

    public T Value => this.value;
}
