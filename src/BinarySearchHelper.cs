/*
 * Binary search over an index range driven by a caller's comparison, returning a matching index or
 * the bitwise complement of the insertion point. The list overloads search a whole IList with a
 * one-argument probe and pass a placeholder target that the probe ignores.
 */
using System.Collections.Generic;

public static class BinarySearchHelper
{
    public static int BinarySearch<TItem>(IList<TItem> list, System.Func<TItem, int> find)
    {
        return BinarySearch(list, false, find);
    }
    /// <summary>
    /// With forward false, the probe must return negative for items before the sought one and
    /// positive after; forward true flips that sign.
    /// </summary>
    public static int BinarySearch<TItem>(IList<TItem> source, bool forward, System.Func<TItem, int> value)
    {
        return (int)BinarySearchCore(default(TItem), 0, source.Count, true, forward, (long i) => source[System.Convert.ToInt32(i)], (TItem a, TItem b) => value(a));
    }

    public static long BinarySearchCore<T>(T value, long index, long count, bool returnIndexOfEqual, bool forward, System.Func<long, T> getValue, System.Func<T, T, int> compare)
    {
        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(count), count, "Value of numeric type is outside the bounds of array.");
        }
        if (index < 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(index), index, "Value of numeric type is outside the bounds of array.");
        }

        long lo = index;
        long hi = index + count - 1;
        while (lo <= hi)
        {
            // Halving the difference avoids the overflow that lo + hi could cause.
            long i = lo + ((hi - lo) >> 1);
            T member = getValue(i);
            int comp = compare(member, value);

            if (forward)
            {
                comp = -comp;
            }

            if (comp == 0)
            {
                if (returnIndexOfEqual)
                {
                    return i;
                }
                else if (lo == i)
                {
                    return i;
                }
                else
                {
                    // Keeps the match inside the range and narrows left to the first equal item;
                    // probe results -1,0,0,0,1 end at index 1.
                    hi = i;
                }
            }
            else if (comp < 0)
            {
                lo = i + 1;
            }
            else
            {
                hi = i - 1;
            }
        }
        // Example: probe results -1,-1,1 end with lo at 2, returning ~2, which is -3.
        return ~lo;
    }
}
