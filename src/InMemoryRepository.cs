/// <summary>
/// Holds a single value in memory.
/// </summary>
public sealed class InMemoryRepository<T> : IRepository<T> where T : class
{
    /// <summary>
    /// Set by the constructor and replaced by each Save; nothing else in this class changes it.
    /// </summary>
    private T _value;

    public InMemoryRepository(T value)
    {
        _value = value;
    }

    public void Save(T value)
    {
        _value = value;
    }

    public bool TryLoad(out T value)
    {
        value = _value;
        // TryLoad always reports success and hands back whatever value is held.
        return true;
    }

    public override int GetHashCode()
    {
        // The hash comes from the held value, so two repositories that hold equal values hash
        // alike.
        return ((object)_value).GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }

        if (obj == null)
        {
            return false;
        }

        // Another repository counts as equal when its hash matches and the value it loads equals
        // the one held here.
        if (GetHashCode() == obj.GetHashCode() && obj is IRepository<T>)
        {
            T other;
            return ((IRepository<T>)obj).TryLoad(out other) && ((object)_value).Equals(other);
        }

        return false;
    }
}
