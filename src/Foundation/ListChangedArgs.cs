using System.ComponentModel;

/// <summary>
/// A list change that also carries the item it is about, so listeners can reach an item that has
/// already left the list.
/// </summary>
public class ListChangedArgs : ListChangedEventArgs
{
    private readonly object item;

    public ListChangedArgs(ListChangedType listChangedType, object item, int newIndex)
        : base(listChangedType, newIndex)
    {
        this.item = item;
    }

    public ListChangedArgs(ListChangedType listChangedType, object item, int newIndex, int oldIndex)
        : base(listChangedType, newIndex, oldIndex)
    {
        this.item = item;
    }

    public ListChangedArgs(ListChangedType listChangedType, object item, int newIndex, PropertyDescriptor propertyDescriptor)
        : base(listChangedType, newIndex, propertyDescriptor)
    {
        this.item = item;
    }

    /// <summary>
    /// The item that was added, changed, moved or deleted.
    /// </summary>
    public object GetSourceObject() => item;

    public object GetAddedOrRemovedItem() => item;

    public object GetDeletedItem() => item;
}
