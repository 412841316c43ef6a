/*
 * Gives entities identity and ordering by a single long key. The equality operators, both Equals
 * overloads, the comparer methods and CompareTo all go through one null-aware key comparison, and
 * hash codes come from the key, so entities with equal keys hash alike.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Base class for entities which are compared and ordered by a numeric key.
/// </summary>
public abstract class KeyedEntity : IEquatable<KeyedEntity>, IEqualityComparer<KeyedEntity>, IComparer<KeyedEntity>, IComparable<KeyedEntity>
{
    private readonly long _key;

    protected KeyedEntity(long key)
    {
        _key = key;
    }

    public long Key => _key;

    public override int GetHashCode()
    {
        return Key.GetHashCode();
    }

    /// <summary>
    /// Returns 0 for the same reference, including two nulls. A null sorts before any entity;
    /// otherwise the keys decide, so keys 3 and 7 give a negative result.
    /// </summary>
    private static int CompareKeys(KeyedEntity left, KeyedEntity right)
    {
        if (ReferenceEquals(left, right))
        {
            return 0;
        }
        if (ReferenceEquals(left, null))
        {
            return -1;
        }
        if (ReferenceEquals(right, null))
        {
            return 1;
        }
        return left.Key.CompareTo(right.Key);
    }

    public static bool operator ==(KeyedEntity left, KeyedEntity right)
    {
        return CompareKeys(left, right) == 0;
    }

    public static bool operator !=(KeyedEntity left, KeyedEntity right)
    {
        return CompareKeys(left, right) != 0;
    }

    public override bool Equals(object obj)
    {
        // Unlike == and Equals(KeyedEntity), this overload also requires the same runtime type, so
        // two different subclasses that share key 5 are unequal here.
        if (obj != null && GetType() == obj.GetType())
        {
            var other = (KeyedEntity)obj;
            return CompareKeys(this, other) == 0;
        }
        return false;
    }

    public bool Equals(KeyedEntity x, KeyedEntity y)
    {
        return CompareKeys(x, y) == 0;
    }

    public int GetHashCode(KeyedEntity obj)
    {
        return obj.GetHashCode();
    }

    public bool Equals(KeyedEntity other)
    {
        return CompareKeys(this, other) == 0;
    }

    public int Compare(KeyedEntity x, KeyedEntity y)
    {
        return CompareKeys(x, y);
    }

    public int CompareTo(KeyedEntity other)
    {
        return CompareKeys(this, other);
    }
}
