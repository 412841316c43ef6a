using DevExpress.Xpo;

public static class XPCollectionExtensions
{
    /// <summary>
    /// Makes this collection hold the same objects as the source, in its order: the objects
    /// themselves are shared, not cloned. A null source leaves the collection empty.
    /// </summary>
    public static void MapFrom<T>(this XPCollection<T> destination, XPCollection<T> source) where T : class
    {
        if (ReferenceEquals(destination, source))
        {
            return;
        }
        while (destination.Count > 0)
        {
            destination.Remove(destination[0]);
        }
        if (source == null)
        {
            return;
        }
        foreach (T item in source)
        {
            destination.Add(item);
        }
    }
}
