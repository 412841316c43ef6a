/// <summary>
/// Holds either one value of T or none, tracked by a flag kept apart from the value, so a null T
/// still counts as present. Value throws when empty, while GetValueOrDefault returns default(T);
/// converting from OptionFactory yields the shared empty instance.
/// </summary>
public sealed class Optional<T>
{
    /// <summary>
    /// Every conversion from OptionFactory returns this one object, so all empty results for a
    /// given T are the same instance.
    /// </summary>
    private static readonly Optional<T> Empty = new Optional<T>();

    private readonly T value;
    private readonly bool hasValue;

    internal Optional(T value)
    {
        hasValue = true;
        this.value = value;
    }

    private Optional()
    {
        hasValue = false;
        value = default(T);
    }

    public bool HasValue()
    {
        return hasValue;
    }

    public T Value
    {
        get
        {
            if (!HasValue())
            {
                throw new System.InvalidOperationException(ResourceStrings.Lookup(-467616362));
            }

            return value;
        }
    }

    public T GetValueOrDefault()
    {
        if (!HasValue())
        {
            return default(T);
        }

        return value;
    }

    public override int GetHashCode()
    {
        if (HasValue())
        {
            return Value.GetHashCode();
        }

        return 0;
    }

    public static implicit operator Optional<T>(OptionFactory none)
    {
        return Empty;
    }

    /// <summary>
    /// Always marks the result present, even for null or default(T).
    /// </summary>
    public static implicit operator Optional<T>(T value)
    {
        return new Optional<T>(value);
    }
}
