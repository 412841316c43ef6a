/*
 * Presents the lists attached to it as one flat, read-only list, with items in attach order. A
 * global index is the sum of the counts of the earlier lists plus the index inside the owning
 * list. Change events from each child are raised again with their indices shifted by that sum.
 * Lookups and copies walk the lists in the same order, and every mutating IList member throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using PortfolioManager.Collection.BindingList;

public sealed class CompositeList<T> : IList, IEnumerable<T>, INotifyCollectionChanged
{
    /// <summary>
    /// Created on first read of SyncRoot rather than in the constructor.
    /// </summary>
    private object syncRoot;
    /// <summary>
    /// The order of this list fixes both item order and the offsets used for indices.
    /// </summary>
    private readonly ResultList<IList> lists;

    public CompositeList()
    {
        lists = new ResultList<IList>();
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    public void Attach<TItem>(CustomBindingList<TItem> list) where TItem : T
    {
        // The handler is subscribed before the list is added. Attaching the same list twice
        // subscribes twice and makes its items appear twice.
        list.CollectionChanged += OnChildCollectionChanged;
        lists.Add(list);
    }

    public void Attach<TItem>(ObservableRangeCollection<TItem> list) where TItem : T
    {
        list.CollectionChanged += OnChildCollectionChanged;
        lists.Add(list);
    }

    private void OnChildCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // The offset is the total count of the lists before the sender. Those lists are unchanged
        // by the sender's event, so their current counts are correct.
        int offset = 0;
        for (int i = 0; i < lists.Count; i++)
        {
            // Only the first match is used. If the sender is not attached, the loop ends and no
            // event is raised.
            if (lists[i].Equals(sender))
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Example: with child counts 3 and 5, an Add at index 2 of the second list
                        // is raised at index 3 + 2 = 5.
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, offset + e.NewStartingIndex));
                        return;
                    case NotifyCollectionChangedAction.Remove:
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(e.Action, e.OldItems, offset + e.OldStartingIndex));
                        return;
                    case NotifyCollectionChangedAction.Replace:
                        // Replace is mapped using the old starting index only, shifted by the same
                        // offset.
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, e.OldItems, offset + e.OldStartingIndex));
                        return;
                    case NotifyCollectionChangedAction.Move:
                        // This overload takes the new index before the old one, so both positions
                        // are shifted by the offset.
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(e.Action, e.OldItems, offset + e.NewStartingIndex, offset + e.OldStartingIndex));
                        return;
                    case NotifyCollectionChangedAction.Reset:
                        // Reset carries no index, so it is passed through unchanged.
                        OnCollectionChanged(e);
                        return;
                }

                // Any other action value throws.
                throw new InvalidEnumException(e.Action, ResourceStrings.GetMessage(-467429150));
            }

            offset += lists[i].Count;
        }
    }

    private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        CollectionChanged?.Invoke(this, e);
    }

    int IList.Add(object value)
    {
        throw new NotSupportedException();
    }

    void IList.Clear()
    {
        throw new NotSupportedException();
    }

    bool IList.Contains(object value)
    {
        // Returns true on the first list that contains the value.
        foreach (IList list in lists)
        {
            if (list.Contains(value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first match in attach order, as a global index, or -1 when no list contains the
    /// value.
    /// </summary>
    int IList.IndexOf(object value)
    {
        int offset = 0;
        foreach (IList list in lists)
        {
            int index = list.IndexOf(value);
            if (index >= 0)
            {
                return offset + index;
            }

            offset += list.Count;
        }

        return -1;
    }

    void IList.Insert(int index, object value)
    {
        throw new NotSupportedException();
    }

    bool IList.IsFixedSize
    {
        get { return false; }
    }

    /// <summary>
    /// Reports read-only but not fixed-size, because the children can still grow or shrink while
    /// this list rejects direct edits.
    /// </summary>
    bool IList.IsReadOnly
    {
        get { return true; }
    }

    void IList.Remove(object value)
    {
        throw new NotSupportedException();
    }

    void IList.RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    object IList.this[int index]
    {
        get
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetMessage(-467429240), ResourceStrings.GetMessage(-467428758));
            }

            // Example: with counts 3 and 5, index 4 is past end 3, so start becomes 3. End is then
            // 8, which exceeds 4, so the result is the second list's item 1. Empty lists are
            // skipped because their end equals start.
            int start = 0;
            int end = 0;
            for (int i = 0; i < lists.Count; i++)
            {
                end = start + lists[i].Count;
                if (end > index)
                {
                    return lists[i][index - start];
                }

                start = end;
            }

            // The index is at or beyond the total count.
            throw new ArgumentOutOfRangeException(ResourceStrings.GetMessage(-467429241), ResourceStrings.GetMessage(-467429230));
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    void ICollection.CopyTo(Array array, int index)
    {
        // The count is summed once, before validation, and used for the space check.
        int count = ((ICollection)this).Count;

        if (array == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetMessage(-467429192));
        }

        if (array.Rank != 1)
        {
            throw new ArgumentException(ResourceStrings.GetMessage(-467429193));
        }

        if (array.GetLowerBound(0) != 0)
        {
            throw new ArgumentException(ResourceStrings.GetMessage(-467428698));
        }

        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetMessage(-467429376), ResourceStrings.GetMessage(-467428758));
        }

        if (array.Length - index < count)
        {
            throw new ArgumentException(ResourceStrings.GetMessage(-467443077), ResourceStrings.GetMessage(-467443081));
        }

        Type elementType = array.GetType().GetElementType();
        Type itemType = typeof(T);
        // The element type and T may be related in either direction. Each item's real type is
        // checked later, during the store.
        if (!elementType.IsAssignableFrom(itemType) && !itemType.IsAssignableFrom(elementType))
        {
            throw new ArgumentException(ResourceStrings.GetMessage(-467429345), ResourceStrings.GetMessage(-467429328));
        }

        // Only reference-type arrays pass here, through array covariance, so a value-type array
        // such as int[] is rejected.
        object[] objects = array as object[];
        if (objects == null)
        {
            throw new ArgumentException(ResourceStrings.GetMessage(-467428806));
        }

        try
        {
            foreach (IList list in lists)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    objects[index++] = list[i];
                }
            }
        }
        catch (ArrayTypeMismatchException)
        {
            // An item the array cannot hold is reported as an argument error. Items stored before
            // it stay in the array.
            throw new ArgumentException(ResourceStrings.GetMessage(-467428413), ResourceStrings.GetMessage(-467419778));
        }
    }

    int ICollection.Count
    {
        get
        {
            // The total is recomputed on every read by summing the children.
            int count = 0;
            for (int i = 0; i < lists.Count; i++)
            {
                count += lists[i].Count;
            }

            return count;
        }
    }

    bool ICollection.IsSynchronized
    {
        get { return false; }
    }

    object ICollection.SyncRoot
    {
        get
        {
            if (syncRoot == null)
            {
                // When threads race, only the first object stored wins, and every caller then
                // returns that same instance.
                Interlocked.CompareExchange<object>(ref syncRoot, new object(), null);
            }

            return syncRoot;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        foreach (IList list in lists)
        {
            foreach (object item in list)
            {
                yield return item;
            }
        }
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        foreach (IList list in lists)
        {
            foreach (object item in list)
            {
                // Attach only accepts lists whose item type derives from T, so the cast holds for
                // items in those lists.
                yield return (T)item;
            }
        }
    }
}
