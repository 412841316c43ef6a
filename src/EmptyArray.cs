/// <summary>
/// Holds one shared zero-length array for each element type, so callers need not allocate empty
/// arrays.
/// </summary>
internal static class EmptyArray<T>
{
    public static readonly T[] Empty = new T[0];
}
