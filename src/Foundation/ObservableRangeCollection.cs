using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// An observable collection that can also take many items at once.
/// </summary>
public class ObservableRangeCollection<T> : ObservableCollection<T>
{
    public ObservableRangeCollection()
    {
    }

    public ObservableRangeCollection(IEnumerable<T> items)
        : base(items)
    {
    }

    /// <summary>
    /// Adds the items one by one, so listeners see one Add notification per item with its index.
    /// </summary>
    public void AddRange(IEnumerable<T> items)
    {
        foreach (T item in items)
            Add(item);
    }

    /// <summary>
    /// Replaces the contents with the items, in their order.
    /// </summary>
    public void Update(IEnumerable<T> items)
    {
        Clear();
        AddRange(items);
    }
}
