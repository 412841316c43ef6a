/// <summary>
/// Two values kept together, read back as Entry1 and Entry2.
/// </summary>
public sealed class TupleLocal<T1, T2>
{
    public TupleLocal(T1 entry1, T2 entry2)
    {
        Entry1 = entry1;
        Entry2 = entry2;
    }

    public T1 Entry1 { get; }

    public T2 Entry2 { get; }
}
