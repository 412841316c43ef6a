using System.Collections.Generic;

public static class SequenceExtensions
{
    /// <summary>
    /// A sequence holding only the given item (a null item gives a sequence of one null).
    /// </summary>
    public static IEnumerable<T> ToSingleEnumerable<T>(this T item)
    {
        yield return item;
    }
}
