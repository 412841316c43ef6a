using System.Collections.Generic;

/// <summary>
/// Sequence helpers.
/// </summary>
public static class SequenceExtensions
{
    /// <summary>
    /// A sequence holding just the item, so that one item can join sequence operations (Concat).
    /// </summary>
    public static IEnumerable<T> ToSingleEnumerable<T>(this T item)
    {
        yield return item;
    }
}
