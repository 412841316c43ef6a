/*
 * Sorts any IList in place with a typed comparison, through an ArrayList adapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class ListSorter
{
    public static void SortList<TItem>(IList list, Comparison<TItem> comparison)
    {
        IComparer comparer = Comparer<TItem>.Create(comparison);
        ArrayList.Adapter(list).Sort(comparer);
    }
}
