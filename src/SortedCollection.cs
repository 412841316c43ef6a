/*
 * Keeps items in a list ordered by a comparison, sorted once at construction; each later item is
 * inserted where binary search places it. Contains and Remove also search by the comparison, so an
 * item counts as present if it compares equal to a stored one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Collection that keeps its items ordered by a comparison and locates them by binary search.
/// </summary>
/// <typeparam name="T"></typeparam>
public sealed class SortedCollection<T> : ICollection<T>
{
    private readonly Comparer<T> m_comparer;
    private readonly ResultList<T> m_items;

    public SortedCollection(Comparison<T> comparison)
    {
        m_comparer = Comparer<T>.Create(comparison);
        m_items = new ResultList<T>();
    }

    public SortedCollection(Comparison<T> comparison, IEnumerable<T> items)
    {
        m_comparer = Comparer<T>.Create(comparison);
        ResultList<T> list = EnumerableExtensions.ToBufferedList(items);
        // Sorts the list in place through the ArrayList wrapper, which sits over the list rather
        // than copying it.
        ArrayList.Adapter(list).Sort(m_comparer);
        m_items = list;
    }

    public void Add(T item)
    {
        int index = ArrayList.Adapter(m_items).BinarySearch(item, m_comparer);
        // A miss returns the bitwise complement of the insertion point. Example: with items 1, 3,
        // 5, Add(4) gets ~2 from the search, so 4 goes in at index 2.
        int insertAt = index >= 0 ? index : ~index;
        m_items.Insert(insertAt, item);
    }

    public void Clear()
    {
        m_items.Clear();
    }

    public bool Contains(T item)
    {
        return ArrayList.Adapter(m_items).BinarySearch(item, m_comparer) >= 0;
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        m_items.CopyTo(array, arrayIndex);
    }

    public int Count
    {
        get { return m_items.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public bool Remove(T item)
    {
        int index = ArrayList.Adapter(m_items).BinarySearch(item, m_comparer);
        if (index >= 0)
        {
            m_items.RemoveAt(index);
            return true;
        }
        return false;
    }

    public IEnumerator<T> GetEnumerator()
    {
        return m_items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
