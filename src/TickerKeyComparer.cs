using System;
using System.Collections.Generic;

public class TickerKeyComparer : IEquatable<TickerKeyComparer>, IEqualityComparer<TickerKeyComparer>, IComparer<TickerKeyComparer>, IComparable<TickerKeyComparer> {
    private readonly string key;

    public TickerKeyComparer(string key) {
        this.key = key;
    }

    public string Key => this.key;

    /// <summary>
    /// Throws when the key is null, although comparison tolerates null instances.
    /// </summary>
    public override Int32 GetHashCode() {
        return Key.GetHashCode();
    }

    /// <summary>
    /// Orders null before any instance and treats two nulls as equal, so operators and sorting
    /// accept null on either side.
    /// </summary>
    private static int CompareKeys(TickerKeyComparer first, TickerKeyComparer second) {
        if (ReferenceEquals(first, second)) {
            return 0;
        }
        if (ReferenceEquals(first, null)) {
            return -1;
        }
        if (ReferenceEquals(second, null)) {
            return 1;
        }
        // Uses the culture-sensitive string comparison, so equality and hash agree only for keys
        // that compare equal ordinally as well.
        return first.Key.CompareTo(second.Key);
    }

    public static Boolean operator ==(TickerKeyComparer first, TickerKeyComparer second) {
        return CompareKeys(first, second) == 0;
    }
    public static Boolean operator !=(TickerKeyComparer first, TickerKeyComparer second) {
        return CompareKeys(first, second) != 0;
    }

    public override Boolean Equals(Object other) {
        // Requires the exact runtime type, so a subclass instance never equals a base instance
        // here.
        if (other != null && this.GetType() == other.GetType()) {
            var comparer = (TickerKeyComparer)other;
            return CompareKeys(this, comparer) == 0;
        }
        return false;
    }
    public Boolean Equals(TickerKeyComparer first, TickerKeyComparer second) {
        return CompareKeys(first, second) == 0;
    }

    public Int32 GetHashCode(TickerKeyComparer value) {
        return value.GetHashCode();
    }
    public Boolean Equals(TickerKeyComparer other) {
        return CompareKeys(this, other) == 0;
    }
    public Int32 Compare(TickerKeyComparer first, TickerKeyComparer second) {
        return CompareKeys(first, second);
    }
    public Int32 CompareTo(TickerKeyComparer other) {
        return CompareKeys(this, other);
    }
}
