/*
 * Keeps items in an ObservableRangeCollection in sorted order. The constructors sort up front, Add
 * inserts at the position found by binary search, and Contains and Remove search the same way. The
 * inner list's change and property events are re-raised with this collection as the sender, so
 * bindings see inserts, removals and clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

/// <summary>
/// An observable collection which keeps its entries sorted by a given comparison function.
/// </summary>
/// <typeparam name="T">The generic type.</typeparam>
public sealed class SortedObservableCollection<T> : ICollection<T>, INotifyCollectionChanged, INotifyPropertyChanged
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SortedObservableCollection{T}"/> class.
    /// </summary>
    /// <param name="comparison">The comparison function which defines the ordering.</param>
    public SortedObservableCollection(Comparison<T> comparison)
    {
        _itemsOrder = Comparer<T>.Create(comparison);
        _items = new ObservableRangeCollection<T>();
        ConnectHandlers();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SortedObservableCollection{T}"/> class.
    /// </summary>
    /// <param name="comparison">The comparison function which defines the ordering.</param>
    /// <param name="entries">The entries of the collection.</param>
    public SortedObservableCollection(Comparison<T> comparison, IEnumerable<T> entries)
    {
        _itemsOrder = Comparer<T>.Create(comparison);
        var items = EnumerableExtensions.ToSnapshotList(entries);
        // ArrayList.Adapter wraps the list without copying, so the sort reorders it in place. This
        // happens before ConnectHandlers runs, so the sort raises no events to subscribers.
        ArrayList.Adapter(items).Sort(_itemsOrder);
        _items = items;
        ConnectHandlers();
    }

    #region ICollection
    public void Add(T item)
    {
        int index = ArrayList.Adapter(_items).BinarySearch(item, _itemsOrder);
        // A miss returns the bitwise complement of the insertion point: adding 4 to [1, 3, 5]
        // gives ~2, which becomes index 2 and yields [1, 3, 4, 5]. When an equal item is found,
        // its index is returned and the new item goes in before it.
        int insertionIndex = index >= 0 ? index : ~index;
        _items.Insert(insertionIndex, item);
    }

    public void Clear()
    {
        _items.Clear();
    }

    public bool Contains(T item)
    {
        // Matching uses the comparison, not Equals, so any item that compares as equal counts as
        // present.
        return ArrayList.Adapter(_items).BinarySearch(item, _itemsOrder) >= 0;
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        _items.CopyTo(array, arrayIndex);
    }

    public int Count => _items.Count;

    public bool IsReadOnly => false;

    public bool Remove(T item)
    {
        // Removes just one item that compares as equal, which need not be the same instance.
        int index = ArrayList.Adapter(_items).BinarySearch(item, _itemsOrder);
        if (index >= 0)
        {
            _items.RemoveAt(index);
            return true;
        }
        return false;
    }
    #endregion

    #region IEnumerable
    public IEnumerator<T> GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    #endregion

    #region INotifyCollectionChanged
    public event NotifyCollectionChangedEventHandler CollectionChanged;

    protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        NotifyCollectionChangedEventHandler handler = CollectionChanged;
        // Forwards the inner list's event with this collection as the sender.
        handler?.Invoke(this, e);
    }
    #endregion

    #region INotifyPropertyChanged
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add { PropertyChanged += value; }
        remove { PropertyChanged -= value; }
    }

    protected event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        PropertyChangedEventHandler handler = PropertyChanged;
        handler?.Invoke(this, e);
    }
    #endregion


    private readonly Comparer<T> _itemsOrder;
    private readonly ObservableRangeCollection<T> _items;

    /// <summary>
    /// Each constructor calls this once, after the list is in order.
    /// </summary>
    private void ConnectHandlers()
    {
        _items.CollectionChanged += OnCollectionChanged;
        ((INotifyPropertyChanged)_items).PropertyChanged += OnPropertyChanged;
    }
}
