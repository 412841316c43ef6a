/*
 * Gives a Weekday and TimeSpan pair a total order: Weekday is compared first and TimeSpan breaks
 * ties. The relational operators, ==, != and Equals all go through that comparison, so they always
 * agree.
 */
using System;
using System.Collections.Generic;

public sealed class OrderedEntry : IComparable<OrderedEntry>
{
    private Weekday _entry;
    private TimeSpan _timestamp;

    public OrderedEntry(Weekday entry, TimeSpan timestamp)
    {
        SetTimestamp(timestamp);
        SetEntry(entry);
    }

    public Weekday GetEntry()
    {
        return _entry;
    }

    public void SetEntry(Weekday entry)
    {
        _entry = entry;
    }

    public TimeSpan GetTimestamp()
    {
        return _timestamp;
    }

    public void SetTimestamp(TimeSpan timestamp)
    {
        _timestamp = timestamp;
    }

    /// <summary>
    /// Example: equal Weekday values with timestamps 09:00 and 17:30 give -1 from the timestamp
    /// step; when the Weekday values differ, the timestamps are never read.
    /// </summary>
    public int CompareTo(OrderedEntry other)
    {
        // A non-null instance sorts after null.
        if ((object)other == null)
        {
            return 1;
        }
        int result = GetEntry().CompareTo(other.GetEntry());
        if (result == 0)
        {
            return GetTimestamp().CompareTo(other.GetTimestamp());
        }
        return result;
    }

    /// <summary>
    /// Comparer&lt;OrderedEntry&gt;.Default deals with nulls before calling CompareTo: two nulls
    /// compare equal and a single null sorts first, so these operators accept null operands.
    /// </summary>
    public static bool operator >(OrderedEntry left, OrderedEntry right)
    {
        return Comparer<OrderedEntry>.Default.Compare(left, right) > 0;
    }

    public static bool operator <(OrderedEntry left, OrderedEntry right)
    {
        return Comparer<OrderedEntry>.Default.Compare(left, right) < 0;
    }

    public static bool operator ==(OrderedEntry left, OrderedEntry right)
    {
        return Comparer<OrderedEntry>.Default.Compare(left, right) == 0;
    }

    public static bool operator !=(OrderedEntry left, OrderedEntry right)
    {
        return Comparer<OrderedEntry>.Default.Compare(left, right) != 0;
    }

    public static bool operator >=(OrderedEntry left, OrderedEntry right)
    {
        return Comparer<OrderedEntry>.Default.Compare(left, right) >= 0;
    }

    public static bool operator <=(OrderedEntry left, OrderedEntry right)
    {
        return Comparer<OrderedEntry>.Default.Compare(left, right) <= 0;
    }

    public override bool Equals(object obj)
    {
        // Requires an exact type match; the class is sealed, so only objects of other types are
        // rejected.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        return Comparer<OrderedEntry>.Default.Compare(this, (OrderedEntry)obj) == 0;
    }

    public override int GetHashCode()
    {
        // Combines hashes of the same two fields that the comparison reads.
        return HashCodeHelper.CombineHash(GetEntry().GetHashCode(), GetTimestamp().GetHashCode());
    }
}
