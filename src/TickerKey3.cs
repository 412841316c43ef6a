/*
 * Two-part immutable key whose equality operators, all three Equals overloads, Compare and
 * CompareTo route through one static comparison, so every form of equality agrees with ordering.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Equality, hashing and ordering all use MarketCode, then SymbolCode, compared separately. So ("AB","C")
/// and ("A","BC") compare unequal.
/// </summary>
public sealed class TickerKey3 : IEquatable<TickerKey3>, IEqualityComparer<TickerKey3>, IComparer<TickerKey3>, IComparable<TickerKey3>
{
    private readonly string _name;
    private readonly string _group;

    public TickerKey3(string name, string group)
    {
        this._name = name;
        this._group = group;
    }

    public string MarketCode()
    {
        return _name;
    }

    public string SymbolCode()
    {
        return _group;
    }

    public override int GetHashCode()
    {
        // Null parts hash as empty strings; unchecked lets the multiply by 31 and the addition
        // wrap on overflow instead of throwing in a checked context.
        return unchecked(((this.MarketCode() ?? "").GetHashCode() * 31) + (this.SymbolCode() ?? "").GetHashCode());
    }
    
    private static int Single_CompareTo(TickerKey3 x, TickerKey3 y)
    {
        // Reference check first, so two nulls or the same instance compare equal; a null key sorts
        // before any non-null key.
        if ((object)x == (object)y)
            return 0;
        if ((object)x == null)
            return -1;
        if ((object)y == null)
            return 1;
        // Uses string.Compare, which is culture-sensitive rather than ordinal.
        int c = string.Compare(x.MarketCode(), y.MarketCode());
        if (c != 0)
            return c;
        return string.Compare(x.SymbolCode(), y.SymbolCode());
    }

    public static bool operator ==(TickerKey3 x, TickerKey3 y)
    {
        // Works with null on either side because the shared comparison handles nulls before
        // reading any part.
        return (TickerKey3.Single_CompareTo(x, y) == 0);
    }

    public static bool operator !=(TickerKey3 x, TickerKey3 y)
    {
        return (TickerKey3.Single_CompareTo(x, y) != 0);
    }

    public override bool Equals(object obj)
    {
        // Requires the exact runtime type, then uses the shared comparison.
        if (obj == null || GetType() != obj.GetType())
            return false;

        TickerKey3 other = (TickerKey3)obj;
        return (Single_CompareTo(this, other) == 0);
    }

    public bool Equals(TickerKey3 x, TickerKey3 y)
    {
        return (TickerKey3.Single_CompareTo(x, y) == 0);
    }

    public int GetHashCode(TickerKey3 x)
    {
        // x must not be null, since the call is made on it.
        return x.GetHashCode();
    }

    public bool Equals(TickerKey3 other)
    {
        return (Single_CompareTo(this, other) == 0);
    }

    public int Compare(TickerKey3 x, TickerKey3 y)
    {
        return Single_CompareTo(x, y);
    }

    public int CompareTo(TickerKey3 other)
    {
        return Single_CompareTo(this, other);
    }
}
