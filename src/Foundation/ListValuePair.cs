using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The result of a background load: a list of items together with one value that goes with them.
/// </summary>
public sealed class ListValuePair<TItem, TValue>
{
    private readonly IReadOnlyList<TItem> items;
    private readonly TValue value;

    public ListValuePair(IEnumerable<TItem> items, TValue value)
    {
        this.items = items as IReadOnlyList<TItem> ?? items.ToList();
        this.value = value;
    }

    public IReadOnlyList<TItem> GetItems() => items;

    public TValue GetValue() => value;
}
