using System.Collections.Generic;

/// <summary>
/// The list the program builds and hands back as a result; a plain growable list.
/// </summary>
public class ResultList<T> : List<T>
{
    public ResultList()
    {
    }

    public ResultList(int capacity)
        : base(capacity)
    {
    }

    public ResultList(IEnumerable<T> items)
        : base(items)
    {
    }

    public List<T>.Enumerator CreateEnumerator()
    {
        return GetEnumerator();
    }
}
